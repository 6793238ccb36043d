// Empty stand-ins for the namespaces the scripts import and call nothing from (DOTween, the Facebook SDK,
// Spriter2UnityDX, CandyMatch, Unity Ads), and for legacy Unity Analytics, whose events are printed.
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening { static class Imported { } }
namespace Facebook.Unity { static class Imported { } }
namespace Spriter2UnityDX { static class Imported { } }
namespace CandyMatch { static class Imported { } }
namespace UnityEngine.Advertisements { static class Imported { } }

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
