using UnityEngine;

/// <summary>
/// Base of the components that live on pooled items (BMPool hands them out and takes them back).
/// </summary>
public class BMRecycler : MonoBehaviour
{
}
