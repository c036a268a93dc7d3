using UnityEngine;

namespace garlavio
{
    /// <summary>
    /// Marks a field that code sets and the inspector only shows.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
