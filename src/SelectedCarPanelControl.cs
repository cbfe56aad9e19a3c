using UnityEngine;

public class SelectedCarPanelControl : MonoBehaviour
{
}
