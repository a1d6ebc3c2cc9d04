// Stand-in for NGUI's UIFont: a bitmap font asset (only held and passed around).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
