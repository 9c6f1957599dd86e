// Stands in for the OLDTV renderer effects (OLDTVScreen, OLDTVTube): behaviours whose `enabled` is all.
using UnityEngine;

public class OLDTVScreen : MonoBehaviour { }

public class OLDTVTube : MonoBehaviour { }
