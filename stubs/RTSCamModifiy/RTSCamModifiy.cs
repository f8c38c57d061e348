// Stand-in for the RTS camera asset script RTSCamModifiy.
using UnityEngine;

public class RTSCamModifiy : MonoBehaviour
{
}
