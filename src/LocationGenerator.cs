using UnityEngine;

public class LocationGenerator : MonoBehaviour
{
}
