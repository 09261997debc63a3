using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Text Title: Show Only, Inherits: PropertyAttribute, Description: This attribute allows forcing a read only state for public/serialized inspector variables.
/// Only works with variables that use [SerializedField] or are set to Public, e.g. "public string aName;"
/// </summary>

public class ShowOnlyAttribute : PropertyAttribute {
	
}
