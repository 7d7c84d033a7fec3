// TEMPORARY skeleton (owner: lead) - replaced by the real stand-ins.
using UnityEngine;
public class iTween : MonoBehaviour { public enum EaseType { linear, easeOutCubic, easeInCubic } public static void MoveTo(GameObject g, System.Collections.Hashtable h){} }
namespace Heyzap { public class HZInterstitialAd {} }
public class ImageEffectBase : MonoBehaviour { }
public class AndroidJavaObject { }
