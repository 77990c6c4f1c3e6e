// Stand-in for the KTPlay community SDK's scene component, which the game adds next to SDKManager; the sign-in and leaderboard calls go through KTAccountManager and KTPlayLeaderboard.
using UnityEngine;

public class KTPlay : MonoBehaviour
{
}
