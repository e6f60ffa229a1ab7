// Stand-in for the SuperTiled2Unity importer: the custom properties a Tiled map carries onto its
// prefab, which the level loader reads.
using System.Collections.Generic;
using UnityEngine;

namespace SuperTiled2Unity
{
    public class CustomProperty
    {
        public string m_Name;
        public string m_Value;
    }

    public class SuperCustomProperties : MonoBehaviour
    {
        public List<CustomProperty> m_Properties = new List<CustomProperty>();
    }
}
