// Stand-in for Steamworks.NET's SteamManager script: Steam is not running, so it never initialises.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
}
