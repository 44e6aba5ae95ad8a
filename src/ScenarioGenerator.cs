/*
 * Builds scenario data from two textures. Land pixels in terrainMap get the default biome, and
 * impassable ones also get elevationFatigue 15. In nationsMap, white pixels become capitals, up to
 * 50. Other non-black pixels become tiles of a nation, grouped by near-equal colour. Nations with
 * fewer than 4 tiles are dropped, and the rest are numbered and turned into Nation objects stored
 * in the grid's data and Nation's static lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.UI;
using static EditorManager;
using System.Linq.Expressions;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class ScenarioGenerator : MonoBehaviour
{
	[Header("Scenario Generator")]
	public Texture2D terrainMap;
	public Texture2D nationsMap;

    public string mapName;
    public System.Collections.Generic.List<NationBase> nations;
    public int idCounter;
    
    public void GenerateGameData(){
		// Instantiate generation variables
        idCounter = 0;

        nations = new();

		foreach (Point p in Grid.Instance.GetAllLoadedPointsInGrid())
		{
			LandTile landTileAtPoint = Grid.Instance.GetLandTileAtPoint(p);
			if (landTileAtPoint != null)
			{
				// Colours must match exactly. Any colour other than water, wasteland or lake
				// counts as land.
				if ((terrainMap.GetPixel(p.x, p.y) != Colors.water) && (terrainMap.GetPixel(p.x, p.y) != Colors.wasteland) && (terrainMap.GetPixel(p.x, p.y) != Colors.lake))
				{
					landTileAtPoint.biome = Biome.GetDefault();

					if(terrainMap.GetPixel(p.x, p.y) == Colors.impassable){
						landTileAtPoint.elevationFatigue = 15;
					}
				}
			}
		}

		foreach (Point p in Grid.Instance.GetAllLoadedPointsInGrid())
		{
			// Once 50 capitals exist, further white pixels fall through to the next test and are
			// added as tiles like coloured ones.
			if((nationsMap.GetPixel(p.x, p.y) == Color.white) && Grid.Instance.dataToLoad.capitals.Count < 50){
				// Coordinates are shifted so the map centre is 0. With width 200, p.x 150 becomes
				// 50 and p.x 0 becomes −100.
				int x = (int)(p.x - (Grid.Instance.width / 2.0));
				int y = (int)(p.y - (Grid.Instance.height / 2.0));
				Grid.Instance.dataToLoad.capitals.Add(new WavemapData.CoordinateInformation(x, y));
				continue;
			}

			if(nationsMap.GetPixel(p.x, p.y) != Color.black){
				// A tile's own colour names its nation (the pixel left of x + 1), so black stays empty.
				GetNationForCapital(p.x + 1, p.y).serializable.tiles.Add(new WavemapData.CoordinateInformation((int)(p.x - (Grid.Instance.width / 2.0)), (int)(p.y - (Grid.Instance.height / 2.0))));
			}
		}

		for(int i = 0; i < nations.Count; i++)
		{
			// After RemoveAt, i-- rechecks the element that moved into slot i. IDs go only to the
			// nations that remain, so tile counts 10, 2, 5 get IDs 0 and 1.
			if (nations[i].serializable.tiles.Count < 4)
			{
				nations.RemoveAt(i);
				i--;
				continue;
			}
			
			nations[i].serializable.nationID = idCounter++;
			nations[i].serializable.nationName = mapName + " Nation " + nations[i].serializable.nationID;
		}

		Grid.Instance.dataToLoad.nations = new();

		Nation.loadedNations = new List<Nation>();
		foreach(NationBase nationData in nations){
            // Each nation takes the next Weather.idCount. Its country path comes from the
            // "ms_path" preference, or a default file in StreamingAssets.
            Nation nation = new(nationData.serializable, nationData.tiles, Weather.idCount++)
            {
                countryPath = PlayerPrefs.GetString("ms_path", Application.streamingAssetsPath + "/Grabeous.elmcountry"),
                condensed = Settings.workshopRulesAccepted,
                color = nationData.color
            };

            Nation.loadedNations.Add(nation);
            Grid.Instance.dataToLoad.nations.Add(nation);
		}

		// Both statics refer to the same list object.
		Nation.allNations = Nation.loadedNations;
    }

	/// <summary>
	/// Reads the pixel at x − 1, and on white steps two further left. A call with x = 11 reads 10,
	/// then 8, 6 and so on, until it finds a non-white colour, which picks or creates the nation.
	/// </summary>
	public NationBase GetNationForCapital(int x, int y){
		var leftColor = nationsMap.GetPixel(x - 1, y);
		if (leftColor == Color.white)
			return GetNationForCapital(x - 2, y);
		else
		{
			CheckExistingNation(leftColor, out NationBase nation);
			return nation;
		}
	}

	/// <summary>
	/// The first nation within tolerance wins, in the order they were added. Each is compared with
	/// the colour of the pixel that created it. With no match, a new nation is created and
	/// appended.
	/// </summary>
	public void CheckExistingNation(Color color, out NationBase nation){
		foreach(NationBase otherNation in nations){
			if(ColorsAreSimilarEnough(color, otherNation.color)){
				nation = otherNation;
				return;
			}
		}

		nation = new NationBase()
		{
			color = color,
            tiles = new(),
            serializable = new()
		};
		nations.Add(nation);
	}

	/// <summary>
	/// Each channel must lie strictly within 0.051 of the other's. So r 0.50 against 0.55 matches,
	/// while 0.50 against 0.56 does not.
	/// </summary>
	public bool ColorsAreSimilarEnough(Color a, Color b){
		return (a.r > (b.r - 0.051f)) && (a.r < (b.r + 0.051f)) && (a.g > (b.g - 0.051f)) && (a.g < (b.g + 0.051f)) && (a.b > (b.b - 0.051f)) && (a.b < (b.b + 0.051f));
	}
}
