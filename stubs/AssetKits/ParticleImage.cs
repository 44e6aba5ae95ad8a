// Stand-in for the ParticleImage UI particle emitter asset (the asset is not available here).
// No particles are drawn; the component keeps the colours the game gives it.
using UnityEngine;

namespace AssetKits.ParticleImage
{
    public class ParticleImage : MonoBehaviour
    {
        public Color topColor = Color.white;
        public Color bottomColor = Color.white;
    }
}
