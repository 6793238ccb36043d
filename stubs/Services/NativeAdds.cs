// Stand-in for the native ad units: no ad is shown.
using UnityEngine;

public class NativeAdds : MonoBehaviour { }
