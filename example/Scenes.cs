// The scenes the game loads by name, built in code as their scene files would hold them. What the
// wiring can't guess is set here: shared references, prefabs, groups, hidden windows, the listeners
// a scene file adds to buttons and toggles, and the world objects found by path.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Language = LocalizationSystem.Language;

/// <summary>
/// Each scene is built from code when it loads: objects are created, hand-set references are
/// assigned, and listeners are added before Wiring.FillScene runs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The returned name is the one the scene is known by. "Game" and "MainScenario" build the same
    /// scene and both return "MainScenario". An unknown name only prints a message and returns the
    /// name unchanged, without calling FillScene.
    /// </summary>
    public static string Build(string name)
    {
        switch (name)
        {
            case "Menu": Menu(); break;
            case "MapEditor": MapEditor(); break;
            case "Game": case "MainScenario": GameScene(); name = "MainScenario"; break;
            default: Console.WriteLine("There is no scene named " + name + " (Menu, MapEditor, Game)."); return name;
        }
        // This runs only after every object and hand-set reference of the scene exists.
        Wiring.FillScene();
        return name;
    }

    // ----- helpers -----
    static T Make<T>(string name, Transform parent, bool ui = true) where T : Component
        => (T)Wiring.Obj(name, parent, ui, typeof(T)).GetComponent(typeof(T));
    /// <summary>
    /// Fill returns its argument, so calls chain, as in Fill(panel).headerText.
    /// </summary>
    static T Fill<T>(T c) where T : Component { Wiring.Fill(c); return c; }
    /// <summary>
    /// These are persistent listeners, stored on the event as a scene file's listeners would be.
    /// The second form passes the same fixed argument on every call.
    /// </summary>
    static void On(UnityEventBase e, UnityEngine.Object target, string method) => e.AddPersistentListener(target, method);
    static void On(UnityEventBase e, UnityEngine.Object target, string method, object arg) => e.AddPersistentListener(target, method, arg);
    /// <summary>
    /// The whole GameObject is deactivated, not only the given component.
    /// </summary>
    static void Hide(params Component[] cs) { foreach (Component c in cs) c.gameObject.SetActive(false); }
    /// <summary>
    /// The limits and wholeNumbers are set before the value, so the value is clamped and rounded to
    /// the final range; Range(s, 20, 300, 20) starts s at 20.
    /// </summary>
    static void Range(Slider s, float min, float max, float value, bool whole = true) { s.minValue = min; s.maxValue = max; s.wholeNumbers = whole; s.value = value; }
    /// <summary>
    /// A new child object carrying the ToggleGroup is created under parent, and the toggles join
    /// it.
    /// </summary>
    static ToggleGroup Group(Component parent, string name, bool allowOff, params Toggle[] toggles)
        => Group(Wiring.UI(name, parent.transform, typeof(ToggleGroup)).GetComponent<ToggleGroup>(), allowOff, toggles);
    static ToggleGroup Group(ToggleGroup g, bool allowOff, params Toggle[] toggles)
    {
        // With allowOff false the group keeps exactly one of its toggles on.
        g.allowSwitchOff = allowOff;
        foreach (Toggle t in toggles) t.group = g;
        return g;
    }
    /// <summary>
    /// The component form simply passes on the component's GameObject.
    /// </summary>
    static void Under(Component box, params Component[] cs) => Under(box.gameObject, cs);
    /// <summary>Moves the owner's other children into box (a panel holding the owner's controls), and hides it.</summary>
    static void Into(GameObject box, Component owner, bool hide = true)
    {
        // The children are copied to an array before any reparenting, because moving them while
        // the transform is being enumerated would change the enumeration. The box itself is left
        // out.
        Under(box, owner.transform.Cast<Transform>().Where(t => t.gameObject != box).ToArray());
        if (hide) box.SetActive(false);
    }
    /// <summary>
    /// SetParent with worldPositionStays false keeps each child's local position under its new
    /// parent.
    /// </summary>
    static void Under(GameObject box, params Component[] cs) { foreach (Component c in cs) c.transform.SetParent(box.transform, false); }

    /// <summary>The main camera, the event system and (unless later) an overlay canvas of the screen's size.</summary>
    static Transform Basics(bool canvas = true)
    {
        // The camera is orthographic and sits over the middle of the default map, at z -10 in
        // front of the world at z 0.
        Camera cam = Make<Camera>("Main Camera", null, false);
        // The MainCamera tag is what Camera.main looks for, and the shell's mouse and drag
        // commands use Camera.main.
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 60;
        cam.transform.position = new Vector3(GameData.DEFAULT_MAP_WIDTH / 2f, GameData.DEFAULT_MAP_HEIGHT / 2f, -10);
        Make<EventSystem>("EventSystem", null, false);
        // The game scene passes false here and makes its canvases itself after the world objects.
        return canvas ? Canvas("Canvas", true).transform : null;
    }

    /// <summary>
    /// The canvas is sized to the screen and centred on it. on only sets whether the Canvas
    /// component is enabled.
    /// </summary>
    static Canvas Canvas(string name, bool on)
    {
        Canvas canvas = Make<Canvas>(name, null);
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.gameObject.AddComponent<CanvasMatchModeManager>();
        var rt = (RectTransform)canvas.transform;
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        canvas.enabled = on;
        return canvas;
    }

    /// <summary>
    /// Each of the four audio objects is a root object named after its type.
    /// </summary>
    static void Sound()
    {
        Make<SoundManager>("SoundManager", null, false);
        Make<MusicManager>("MusicManager", null, false);
        Make<AudioClipHolder>("AudioClipHolder", null, false);
        Make<AudioLevelManager>("AudioLevelManager", null, false);
    }

    /// <summary>The shared dialogs: confirmation windows (hidden until used) and the tooltip.</summary>
    static UIManager Dialogs(Transform canvas)
    {
        // Both confirmation panels start hidden.
        UIManager ui = Fill(Make<UIManager>("UIManager", canvas));
        Hide(ui.confirmationPanel, ui.workshopConfirmationPanel);
        return ui;
    }

    /// <summary>
    /// The 4x4 texture carries the given name, so shown sprites and printed textures can be told
    /// apart by name.
    /// </summary>
    static Sprite Sprite(string name)
    {
        var t = new Texture2D(4, 4) { name = name };
        return UnityEngine.Sprite.Create(t, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    // ----- Menu -----
    static void Menu()
    {
        // The camera, event system and screen canvas come first, and everything else on the menu
        // sits on that canvas.
        Transform canvas = Basics();
        Sound();
        Make<FPSLimiter>("FPSLimiter", null, false);
        Dialogs(canvas);
        LayeredUIManager layered = Make<LayeredUIManager>("LayeredUIManager", canvas);
        BackgroundManager background = Make<BackgroundManager>("Background", canvas);
        MainMenu menu = Make<MainMenu>("MainMenu", canvas);
        menu.backgroundManager = background;
        // The four views are assigned by hand before Fill(menu). The creditsView and languageView
        // used below are read after that Fill.
        menu.newGameView = (RectTransform)Make<NewGamePanel>("newGameView", menu.transform).transform;
        menu.loadGameView = (RectTransform)Make<LoadGamePanel>("loadGameView", menu.transform).transform;
        menu.scenariosView = (RectTransform)Make<ScenariosPanel>("scenariosView", menu.transform).transform;
        menu.settingsView = (RectTransform)Make<SettingsMenu>("settingsView", menu.transform).transform;
        Fill(menu);
        Toggle[] tops = { menu.newGameTgl, menu.loadGameTgl, menu.scenariosTgl, menu.settingsTgl, menu.creditsTgl };
        // The top toggles move under mainButtonRow before they are grouped, and the group object
        // is also created under that row.
        Under(menu.mainButtonRow, tops);
        // One top toggle is always on; choosing the open screen's toggle again closes it (MainMenu.ShowScreen).
        menu.newGameTgl.isOn = true;
        // newGameTgl is already on when the group forms, so the group's one-on rule starts out
        // met.
        Group(menu.mainButtonRow, "screens", false, tops);
        // A ButtonSoundTrigger is added to the five top toggles, the quit button and the language
        // button.
        foreach (Selectable s in tops.Concat(new Selectable[] { menu.quitBtn, menu.languageButton })) s.gameObject.AddComponent<ButtonSoundTrigger>();
        // Every view starts hidden; the toggles decide which one is shown.
        Hide(menu.newGameView, menu.loadGameView, menu.scenariosView, menu.settingsView, menu.creditsView, menu.languageView);
        // The language button only shows the language view, through GameObject.SetActive(true).
        On(menu.languageButton.onClick, menu.languageView.gameObject, "SetActive", true);
        // One button is made for each Language value. It passes that value's name to
        // ChangeLanguage and then hides the view.
        foreach (Language lang in Enum.GetValues(typeof(Language)))
        {
            Button b = Wiring.Button(lang.ToString(), menu.languageView);
            On(b.onClick, menu, "ChangeLanguage", lang.ToString());
            On(b.onClick, menu.languageView.gameObject, "SetActive", false);
        }

        var load = menu.loadGameView.GetComponent<LoadGamePanel>();
        (load.newGameMainTgl, load.loadGameMainTgl) = (menu.newGameTgl, menu.loadGameTgl);
        var scenarios = menu.scenariosView.GetComponent<ScenariosPanel>();
        (scenarios.newGameMainTgl, scenarios.scenariosMainTgl) = (menu.newGameTgl, menu.scenariosTgl);
        // The three list panels share the setup below and differ only in their header key.
        var panels = new (BaseMenuPanel panel, string header)[] {
            (menu.newGameView.GetComponent<NewGamePanel>(), "Map"), (load, "Save"), (scenarios, "Scenario") };
        foreach (var (panel, header) in panels)
        {
            // Each panel gets its own row prefab and its own loading ball before Fill, which the
            // fields read later depend on.
            panel.mapRowPrefab = RowPrefab();
            panel.loadingBall = Ball(panel.transform);
            // The header key is set on the headerText that Fill provides.
            Fill(panel).headerText.key = header;
            panel.showcase.workshopSettingsHeaderText.key = LanguageTable.WorkshopPublishKey;
            // The workshop page (hidden, in publish mode) and the publish page with the button that opens it.
            DataShowcase w = panel.showcase;
            // The publishing controls are moved under the showcase page, so that hiding the page
            // hides all of them.
            Under(w.workshopShowcasePage, w.workshopPreview, w.workshopShowcaseName, w.workshopShowcaseInfo, w.workshopSettingsHeaderRect, w.workshopSettingsHeaderText,
                w.updateButton, w.cancelUpdateButton, w.createdItemsDropdown, w.itemTitleInput, w.itemDescriptionInput,
                w.historicalTag, w.altHistoryTag, w.fantasyTag, w.modernDayTag, w.publishButton, w.rulesButton, w.cancelButton);
            // The publish page holds only the button that opens the workshop page.
            Under(w.workshopPublishPage, w.openWorkshopPageButton);
            Hide(w.workshopShowcasePage.transform, w.updateButton, w.cancelUpdateButton);
            // The loading ball starts hidden.
            Hide(panel.loadingBall);
        }
        // The layered manager gets the new-game panel and the load panel.
        layered.gamesPanel = panels[0].panel;
        layered.loadGamePanel = load;

        // The menu's close button cancels the settings first and then turns the settings toggle
        // off, in the order the listeners were added.
        SettingsMenu settings = SettingsControls(menu.settingsView.GetComponent<SettingsMenu>());
        On(settings.closeButton.onClick, settings, "OnCancel");
        // "set_isOn" is the setter of Toggle.isOn, so this listener sets the toggle to false.
        On(settings.closeButton.onClick, menu.settingsTgl, "set_isOn", false);

        // The authentication window starts hidden.
        Hide(Make<AuthenticationWindow>("AuthenticationWindow", canvas));
        Fill(Make<EditorUIPanels>("EditorUIPanels", canvas));
        Make<FullVersionStorePage>("FullVersionStorePage", canvas);
    }

    /// <summary>The settings controls: volume sliders that pop on release, the zoom slider, the resolutions.</summary>
    static SettingsMenu SettingsControls(SettingsMenu settings)
    {
        // Fill runs first, because the sliders and dropdown used below are read from its fields.
        Fill(settings);
        foreach (Slider s in new[] { settings.gameVolume, settings.uiVolume, settings.musicVolume })
        {
            // The volume sliders run from 0 to 1 in fractions, starting at
            // DialSetting.DEFAULT_VOLUME.
            Range(s, 0, 1, DialSetting.DEFAULT_VOLUME, false);
            s.gameObject.AddComponent<SoundSettingSlider>().playUISound = true;
        }
        // The zoom slider runs from 1 to 10 with fractions allowed, and starts at the current
        // DialSetting.scrollSensitivity.
        Range(settings.zoomSensitivity, 1, 10, DialSetting.scrollSensitivity, false);
        On(settings.zoomSensitivity.onValueChanged, settings, "SetScrollSensitivity");
        // The resolution dropdown gets three fixed options, in the order shown.
        settings.richPresence.isOn = true; // Settings.richPresence starts on
        settings.resolutionDropdown.AddOptions(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }.ToList());
        return settings;
    }

    /// <summary>A list row: a toggle with MenuListRow, its icon, title and date.</summary>
    static GameObject RowPrefab() => EngineHost.BuildPrefab(() =>
    {
        // The Toggle is added before Fill, and selfToggle points at it.
        MenuListRow row = Make<MenuListRow>("MenuListRow", null);
        row.selfToggle = row.gameObject.AddComponent<Toggle>();
        Fill(row);
        return row.gameObject;
    });

    // ----- MapEditor -----
    static void MapEditor()
    {
        Transform canvas = Basics();
        Sound();
        Dialogs(canvas);
        // The sprite sheet has one sprite per UISPRITE name, in the order GetNames returns them,
        // each named after its entry.
        Make<TextureHandler>("TextureHandler", null, false).spriteSheet = Enum.GetNames(typeof(UISPRITE)).Select(Sprite).ToArray();
        // The setup canvas starts enabled and the editor canvas disabled.
        Canvas setupCanvas = Canvas("SetupCanvas", true), editorCanvas = Canvas("EditorCanvas", false);

        // Both canvases are set on the handler before Fill.
        MapEditorHandler handler = Make<MapEditorHandler>("MapEditorHandler", editorCanvas.transform);
        (handler.setupCanvas, handler.editorCanvas) = (setupCanvas, editorCanvas);
        Fill(handler);
        On(handler.saveBtn.onClick, handler, "SaveMap");
        On(handler.quitBtn.onClick, handler, "QuitToMenu");
        // The quitGameBtn button is created here and calls Quit.
        On(Wiring.Button("quitGameBtn", handler.transform).onClick, handler, "Quit");

        MapEditorSetup setup = Make<MapEditorSetup>("MapEditorSetup", setupCanvas.transform);
        // The preview image exists before Fill(setup).
        setup.previewImage = Make<ImageScalerEditor>("previewImage", setup.transform);
        Fill(setup);
        // Width and height run from 20 to 300 in whole steps, starting at 20.
        Range(setup.widthSlider, 20, 300, 20);
        Range(setup.heightSlider, 20, 300, 20);

        TerrainEditor editor = Make<TerrainEditor>("TerrainEditor", editorCanvas.transform);
        // The map object has a mesh filter and renderer; mapBorber has only a renderer and starts
        // hidden.
        editor.map = Wiring.Obj("EditorMap", null, false, typeof(MeshFilter), typeof(MeshRenderer));
        editor.mapBorber = Wiring.Obj("MapBorder", null, false, typeof(MeshRenderer));
        editor.mapBorber.SetActive(false);
        // The brush is a root sprite object, and the editor keeps its transform.
        SpriteRenderer brush = Make<SpriteRenderer>("Brush", null, false);
        brush.sprite = Sprite("brush");
        editor.brush = brush.transform;
        Fill(editor);
        // The terrain toggles keep one on at all times, while the tool toggles may all be off.
        Group(editor.toolsWindow, "terrains", false, editor.landTgl, editor.desertTgl, editor.hillsTgl, editor.mountainsTgl, editor.crossingTgl, editor.waterTgl);
        Group(editor.toolsWindow, "tools", true, editor.brushTgl, editor.maskTgl, editor.bucketTgl);
        // Brush size runs from 1 to 20, and every change calls SetBrushSize.
        Range(editor.brushSlider, 1, 20, 1);
        On(editor.brushSlider.onValueChanged, editor, "SetBrushSize");
        // The mask tool switches the editor on as the brush and bucket do (the bool "enabled").
        On(editor.maskTgl.onValueChanged, editor, "set_enabled");
    }

    // ----- the game scene ("Game", known as "MainScenario") -----
    static void GameScene()
    {
        // The world and the managers come first in the scene, the interface after them.
        Basics(false);
        // Camera.main is the camera that Basics just made and tagged; the three controllers go on
        // it.
        Camera cam = Camera.main;
        foreach (Type t in new[] { typeof(CameraMovement), typeof(CustomCameraController), typeof(iPlayingViewController) }) cam.gameObject.AddComponent(t);
        Sound();
        Make<Session>("Session", null, false);
        // Each manager sits on its own root object named after its type.
        foreach (Type t in new[] { typeof(MapManager), typeof(SpawnManager), typeof(OpinionManager), typeof(TerritoryBorderMgr), typeof(UnitsManager),
                     typeof(AudioClipHandler), typeof(ParticleSpawner), typeof(MapRender), typeof(UIButtonForward), typeof(StatisticsManager), typeof(GameSounds) })
            Wiring.Obj(t.Name, null, false, t);
        // Popups sound loudest zoomed in, quieter zoomed out.
        UnityEngine.Object.FindObjectOfType<GameSounds>().zoomSoundCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.2f));
        Make<TextureHandler>("TextureHandler", null, false).spriteSheet = Enum.GetNames(typeof(UISPRITE)).Select(Sprite).ToArray();
        Wiring.Obj("MousePointer", null, false, typeof(MousePointer), typeof(AudioSource), typeof(ScreenShake));
        // Each clip is 22050 samples, mono, at 44100 Hz, which makes it half a second long.
        UnityEngine.Object.FindObjectOfType<AudioClipHandler>().armyHitClips = new[] { "armyHit1", "armyHit2" }.Select(n => AudioClip.Create(n, 22050, 1, 44100, false)).ToArray();
        // The blood burst is a particle system taken from an effect prefab.
        UnityEngine.Object.FindObjectOfType<ParticleSpawner>().bloodBurst = Particles("BloodBurst");

        // The world: map, water, border, fog with its shade, brushes and the city labels' canvas.
        Map map = Make<Map>("Map", null, false);
        // Water and mapBorber are separate root objects with only a mesh renderer.
        map.water = Wiring.Obj("Water", null, false, typeof(MeshRenderer));
        map.mapBorber = Wiring.Obj("MapBorder", null, false, typeof(MeshRenderer));
        // The border material gets a _DataTex texture of the default map size named BorderData,
        // which the png command can write out by that name.
        map.mapBorber.GetComponent<MeshRenderer>().material.SetTexture("_DataTex", new Texture2D(GameData.DEFAULT_MAP_WIDTH, GameData.DEFAULT_MAP_HEIGHT) { name = "BorderData" });
        // The shade object is a child of FOV.
        GameObject fov = Wiring.Obj("FOV", null, false, typeof(FogOfWar));
        Wiring.Obj("ShadeOfWar", fov.transform, false, typeof(ShadeOfWarScaler), typeof(SpriteRenderer));
        AreaPainter painter = Make<AreaPainter>("AreaPainter", null, false);
        // The painter's brush is its own child object.
        painter.brush = Wiring.Obj("brush", painter.transform, false, typeof(MeshFilter), typeof(MeshRenderer)).transform;
        Make<BiggestNationHighlight>("BiggestNationHighlight", null, false);
        Make<ScenarioGenerator>("ScenarioGenerator", null, false);
        // The city labels' canvas is in world space at the origin, so labels sit on the map.
        Canvas labels = Canvas("CityLabels", true);
        labels.renderMode = RenderMode.WorldSpace;
        labels.transform.position = Vector3.zero;
        // The CityLogic prefab is registered with Wiring under its type.
        Wiring.Prefabs[typeof(CityLogic)] = CityLabel();

        // The interface.
        Transform canvas = Canvas("Canvas", true).transform;
        Dialogs(canvas);
        UserInterface userInterface = Make<UserInterface>("UserInterface", canvas);
        PauseUI pauseUI = Make<PauseUI>("PauseUI", canvas);
        SetupUI setupUI = Make<SetupUI>("SetupUI", canvas);
        GodModePanel god = Make<GodModePanel>("GodModePanel", canvas);
        BottomCanvas bottom = Make<BottomCanvas>("BottomCanvas", canvas);
        StatsManager stats = Make<StatsManager>("StatsManager", canvas);
        NationView nationView = Make<NationView>("NationView", canvas);
        CityPopup cityPopup = Make<CityPopup>("CityPopup", canvas);
        PauseManager pause = Make<PauseManager>("PauseManager", canvas);
        PopupCommands popups = Make<PopupCommands>("PopupCommands", canvas);
        SpeedAdjust speed = Make<SpeedAdjust>("SpeedAdjust", canvas);
        // Each of these components sits on its own UI object under the canvas, named after its
        // type.
        foreach (Type t in new[] { typeof(AreaPainterHelp), typeof(FPSCounter), typeof(CustomCursor), typeof(MobileJoysticks), typeof(NumberSelect), typeof(GameUI), typeof(ControlsUI),
                     typeof(Popup), typeof(SimpleMessage), typeof(CitiesAndCoresPanel), typeof(UnsavedChangesPopup), typeof(QuitConfirmationModal), typeof(UIService) })
            Wiring.UI(t.Name, canvas, t);
        // The setup popups and the shared colour picker start closed (the popups' singletons still wake).
        UnityEngine.Object.FindObjectOfType<UnsavedChangesPopup>().enabled = UnityEngine.Object.FindObjectOfType<QuitConfirmationModal>().enabled = false;
        // Fill returns the UIService so that its colorPicker can be hidden in the same line.
        Hide(Fill(UnityEngine.Object.FindObjectOfType<UIService>()).colorPicker);
        Fill(userInterface);
        // The view toggles tell the view controller, as the keypad keys do (full view is read from its toggle).
        On(userInterface.displaySettingsPanel.elevationViewToggle.onValueChanged, cam.GetComponent<iPlayingViewController>(), "SetElevationView");
        On(userInterface.displaySettingsPanel.crossingsViewToggle.onValueChanged, cam.GetComponent<iPlayingViewController>(), "SetCityCrossingsView");
        SettingsPanel settingsPanel = userInterface.settingsPanel;
        // The in-game settings panel reuses the menu's settings setup, but its close button calls
        // the panel's Cancel.
        On(SettingsControls(settingsPanel.GetComponent<SettingsMenu>()).closeButton.onClick, settingsPanel, "Cancel");
        Hide(settingsPanel, userInterface.emperorAlertPanel);
        // claimPopup is a GameObject field, so it is hidden directly.
        userInterface.claimPopup.SetActive(false);
        Fill(pauseUI);
        // The pause UI's menu group and controls panel start hidden.
        Hide(pauseUI._menuCanvasGroup, pauseUI._pauseControlsPanel.transform);

        Fill(setupUI);
        // Both sliders start at the current Settings values, clamped to their ranges.
        Range(setupUI._nationCountSlider, 1, 100, Settings.randomNationsToSpawn);
        Range(setupUI._cityCountSlider, 0, 20, Settings.randomCitiesToSpawn);
        foreach (Slider s in new[] { setupUI._nationCountSlider, setupUI._cityCountSlider })
            Wiring.UI("valueText", s.transform, typeof(TextMeshProUGUI), typeof(SliderValueText)).GetComponent<SliderValueText>().slider = s;
        // The colour picker's saturation/value square takes clicks and drags over its area.
        setupUI.colorPicker.svImageControl.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(200, 200);
        Range(setupUI._territoryBrushSize, 1, 10, 1);
        Range(setupUI._terrainBrushSize, 1, 10, 1);
        // The tools group is created under the scenario view, and all three tools may be off.
        Group(setupUI._scenarioView.transform, "tools", true, setupUI._spawnToggle, setupUI._territoryToggle, setupUI._terrainToggle);
        // Each of the six toggles calls ToolSwitched with true whenever it changes.
        foreach (Toggle t in new[] { setupUI._spawnToggle, setupUI._territoryToggle, setupUI._terrainToggle, setupUI._eraseToggle, setupUI._dontOverrideToggle, setupUI._coresByDefaultToggle })
            On(t.onValueChanged, setupUI, "ToolSwitched", true);
        On(setupUI._territoryBrushSize.onValueChanged, setupUI, "TerritorySizeChanged");
        On(setupUI._terrainBrushSize.onValueChanged, setupUI, "TerrainSizeChanged");
        On(setupUI._playRandomButton.onClick, setupUI, "BeginRandomSetup");
        On(setupUI._saveScenarioButton.onClick, setupUI, "SaveScenario");
        On(setupUI._saveMapButton.onClick, setupUI, "TrySaveMap");
        On(setupUI._playScenarioButton.onClick, setupUI, "PlayScenario");
        On(setupUI._renameButton.onClick, setupUI, "RenameNation");
        On(setupUI._deleteButton.onClick, setupUI, "DeleteNation");
        setupUI._scenarioName = "Custom Map";
        // The controls are first moved into their two views.
        Under(setupUI._randomSimulationView, setupUI._nationCountSlider, setupUI._cityCountSlider, setupUI._playRandomButton);
        Under(setupUI._nationView, setupUI._nationNameBackground, setupUI._nationName, setupUI.colorPicker, setupUI._renameButton, setupUI._deleteButton);
        // Into moves every other child of setupUI into the scenario view, including the two views
        // just filled.
        Into(setupUI._scenarioView, setupUI, false);
        // This moves those two views back, so they end up beside the scenario view and not inside
        // it.
        Under(setupUI.transform, setupUI._randomSimulationView.transform, setupUI._nationView.transform);
        // All three views start hidden.
        Hide(setupUI._randomSimulationView.transform, setupUI._scenarioView.transform, setupUI._nationView.transform);

        Fill(god);
        // The god mode controls move into its view object, which stays visible.
        Into(god._viewObject, god, false);
        // The group already exists as a field, so only its toggles are set, and they may all be
        // off.
        Group(god._t_toggleGroup, true, god._t_spawnNations, god._t_editTerritory, god._t_spawnCities, god._t_editTerrain);
        Range(god._t_territorySlider, 1, 10, 1);
        Range(god._t_terrainSlider, 1, 10, 1);

        Fill(bottom);
        // The god mode toggle calls the panel's SetActive.
        On(bottom.godMode.onValueChanged, god, "SetActive");
        // The display and popup toggles are moved into their boxes.
        Under(bottom.displayOptionsBox, bottom.do_diploView, bottom.do_crossings, bottom.do_terrain, bottom.do_names, bottom.do_cityNames,
            bottom.do_icons, bottom.do_gold, bottom.do_spritePopups, bottom.do_hideBottomRow);
        Under(bottom.popupOptionsBox, bottom.pu_wars, bottom.pu_defeats, bottom.pu_alliances, bottom.pu_puppets, bottom.pu_revolts,
            bottom.pu_cities, bottom.pu_donations, bottom.pu_toggleAll);
        On(bottom.do_crossings.onValueChanged, bottom, "ToggleCrossings");
        On(bottom.pu_toggleAll.onClick, bottom, "ToggleAllPopups");
        On(bottom.pause.onClick, pause, "TogglePause");
        On(bottom.menu.onClick, pause, "PauseGame");
        // Slow and medium pass true to their handlers, while fast passes nothing.
        On(Wiring.Button("speedSlow", bottom.transform).onClick, bottom, "SetSpeedSlow", true);
        On(Wiring.Button("speedMedium", bottom.transform).onClick, bottom, "SetSpeedMedium", true);
        On(Wiring.Button("speedFast", bottom.transform).onClick, bottom, "SetSpeedFast");

        ScrollRect rows = Wiring.UI("rowScroll", stats.transform, typeof(ScrollViewAutoSizer)).GetComponent<ScrollRect>();
        // The scroll content and stats.rowContainer are the same transform.
        rows.content = (RectTransform)(stats.rowContainer = Wiring.UI("rowContainer", rows.transform, typeof(VerticalLayoutGroup)).transform);
        // Each stats row is a filled MessageItem with a Button added.
        stats.rowPrefab = EngineHost.BuildPrefab(() => Fill(Make<MessageItem>("StatsRow", null)).gameObject.AddComponent<Button>().gameObject);
        // Arguments are evaluated left to right, so Fill(stats) runs before maxAreaTgl and the
        // other toggles are read.
        Group(stats, "graphs", false, Fill(stats).areaTgl, stats.maxAreaTgl, stats.ageTgl, stats.goldTgl, stats.allianceTgl);

        // The three crowns are made in this order: hostile, neutral, friendly.
        nationView.crownList = new[] { Sprite("crownHostile"), Sprite("crownNeutral"), Sprite("crownFriendly") };
        Fill(nationView);
        // Into hides panelObject here because hide defaults to true.
        Into(nationView.panelObject, nationView);
        On(nationView.renameAllianceBtn.onClick, nationView, "ClickName");

        // The rename button and nation link exist before Fill(cityPopup), and the button's
        // CityNaming is filled on its own.
        cityPopup.renameButton = Wiring.Button("renameButton", cityPopup.transform);
        Fill(cityPopup.renameButton.gameObject.AddComponent<CityNaming>());
        cityPopup.nationLink = Make<NationLink>("nationLink", cityPopup.transform);
        cityPopup.nationLink.gameObject.AddComponent<UIHover>();
        Fill(cityPopup).revoltButton.gameObject.AddComponent<UIHover>();
        // The naming input starts hidden.
        Hide(cityPopup.renameButton.GetComponent<CityNaming>().inputField);
        On(cityPopup.renameButton.onClick, cityPopup, "RenameCity");
        On(cityPopup.deleteButton.onClick, cityPopup, "DeleteCity");
        On(cityPopup.revoltButton.onClick, cityPopup, "SpawnRevolt");

        // The pause manager opens the in-game settings panel.
        pause.settingsMenu = settingsPanel.gameObject;
        Fill(pause);
        pause.pauseIcon.AddComponent<Image>();
        // The pause buttons move under pause.menu, which starts hidden.
        Under(pause.menu, pause.resume, pause.save, pause.settings, pause.controls, pause.restart, pause.quit);
        Hide(pause.menu.transform);

        // The text popup is a 2-second UI effect with Shadow and Text children.
        popups.textPopupPrefab = Effect("TextPopup", true, 2f, go => { foreach (string t in new[] { "Shadow", "Text" }) Wiring.UI(t, go.transform, typeof(TextMeshProUGUI)); });
        (popups.smoke, popups.fire) = (Effect("Smoke", false, 1f), Effect("Fire", false, 1f));
        popups.textPopupContainer = Wiring.UI("TextPopups", labels.transform).transform;
        // A coin flies between two nations (MoneySprite), a sword from attacker to target (WarSprite); the other popups end with their animation.
        popups.coinPrefab = MapEffect("MapCoin", typeof(MapCoin), go => go.GetComponent<MapCoin>().particles = Particles("CoinBurst"));
        popups.popupWarPrefab = MapEffect("MapSword", typeof(MapSword));
        (popups.popupPeacePrefab, popups.popupDeathPrefab, popups.popupRevoltPrefab, popups.popupAllyPrefab) = (MapEffect("PeacePopup", typeof(SpritePopup)),
            MapEffect("DeathPopup", typeof(SpritePopup)), MapEffect("RevoltPopup", typeof(SpritePopup)), MapEffect("AllyPopup", typeof(SpritePopup)));
        // Every prefab field is assigned before Fill(popups).
        Fill(popups);

        Fill(speed);
        On(speed.slower.onClick, speed, "DecreaseSpeed");
        On(speed.faster.onClick, speed, "IncreaseSpeed");

        // The Popup is found, filled, and has its panel hidden by Into.
        Popup popup = Fill(UnityEngine.Object.FindObjectOfType<Popup>());
        Into(popup.panel, popup);
        SimpleMessage message = Fill(UnityEngine.Object.FindObjectOfType<SimpleMessage>());
        // The close button is created before Into, so it is moved into messageBox with the rest
        // and hides that box.
        On(Wiring.Button("closeButton", message.transform).onClick, message.messageBox, "SetActive", false);
        Into(message.messageBox, message);
        ControlsUI controls = Fill(UnityEngine.Object.FindObjectOfType<ControlsUI>());
        // The controls panel starts hidden.
        controls.panel.SetActive(false);
        GameUI gameUI = Fill(UnityEngine.Object.FindObjectOfType<GameUI>());
        // The alliance rename panel gets filled NamePanelFields and starts hidden.
        Fill(gameUI.renameAlliancePanel.AddComponent<NamePanelFields>());
        Hide(gameUI.renameAlliancePanel.transform);
    }

    /// <summary>A map effect prefab: a sprite with the effect's component, filled as its prefab file would be.</summary>
    static GameObject MapEffect(string name, Type type, Action<GameObject> more = null) => EngineHost.BuildPrefab(() =>
    {
        // A MapEffect is a root sprite object carrying the effect component.
        GameObject go = Wiring.Obj(name, null, false, type, typeof(SpriteRenderer));
        // The extra step runs before Wiring.Fill, so fields set there are already in place when
        // Fill runs.
        more?.Invoke(go);
        Wiring.Fill(go.GetComponent(type));
        return go;
    });

    /// <summary>A particle burst prefab; it removes itself once played, as its stop action would.</summary>
    static ParticleSystem Particles(string name) => Effect(name, false, 1f, go => go.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();

    /// <summary>The loading indicator: a pulsing holder, the ball, its turning parent and the flipping graphic that switches sprites.</summary>
    static LoadingBall Ball(Transform parent)
    {
        // The hierarchy runs holder, then ball, then graphicParent, then graphic.
        LoadingBall ball = Make<LoadingBall>("loadingBall", Wiring.UI("loadingBallHolder", parent).transform);
        ball.graphicParent = (RectTransform)Wiring.UI("graphicParent", ball.transform).transform;
        ball.graphic = (RectTransform)Wiring.UI("graphic", ball.graphicParent, typeof(SpriteSwitcher)).transform;
        ball.graphic.GetComponent<SpriteSwitcher>().sprites.AddRange(new[] { Sprite("ballFront"), Sprite("ballBack") });
        // The graphic switches between the front and back sprites every 0.5 seconds.
        ball.graphic.GetComponent<SpriteSwitcher>().switchTime = 0.5f;
        return ball;
    }

    /// <summary>A short-lived effect prefab that removes itself after seconds.</summary>
    static GameObject Effect(string name, bool ui, float seconds, Action<GameObject> more = null) => EngineHost.BuildPrefab(() =>
    {
        // SimpleSuicide's destroyTime is the effect's lifetime in seconds.
        GameObject go = Wiring.Obj(name, null, ui, typeof(SimpleSuicide));
        go.GetComponent<SimpleSuicide>().destroyTime = seconds;
        // Only effects that are not UI get a SpriteRenderer.
        if (!ui) go.AddComponent<SpriteRenderer>();
        more?.Invoke(go);
        return go;
    });

    /// <summary>The city label: a world-space label with its texts, dot and the status icons in the icon row.</summary>
    static CityLogic CityLabel() => EngineHost.BuildPrefab(() =>
    {
        // The label carries its own Canvas.
        CityLogic label = Make<CityLogic>("CityLabel", null);
        label.gameObject.AddComponent<Canvas>();
        label.iconRow = Wiring.UI("iconRow", label.transform, typeof(HorizontalLayoutGroup), typeof(LayoutElement));
        Fill(label);
        // Fill runs first so the icon fields exist; each icon then moves into the icon row and
        // gets an Image.
        foreach (GameObject icon in new[] { label.sleepIcon, label.puppetIcon, label.brokeIcon, label.badLuckIcon, label.goodLuckIcon })
        {
            icon.transform.SetParent(label.iconRow.transform, false);
            icon.AddComponent<Image>();
        }
        ((RectTransform)label.dot.transform).sizeDelta = new Vector2(1, 1);
        // The label component is returned, and the registration in GameScene stores it.
        return label;
    });
}
