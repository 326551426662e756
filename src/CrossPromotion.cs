/*
 * Describes one promoted app and reports its impressions and clicks through AppsFlyerCustomSender.
 * Awake builds a single info dictionary of tracking fields, takes repoName from af_ad and
 * deactivates the object. The same dictionary goes with both the impression and the click event,
 * and the Zone setter keeps its "c" entry current. OnEnable clears isImpressed, so every
 * activation can report one new impression.
 */
using UnityEngine;
using System.Collections.Generic;

using PriveLio;
using PriveLio.Diagnostics;

public class CrossPromotion : MonoBehaviour
{
    public string App_id
    {
        get { return app_id_android; }
    }

    string repoName;
    private static string prefix_siteid_android = "com.privelio.go.";
    private static string prefix_siteid_ios = "com.privelio.ap.";
    public string Af_siteid
    {
        get { return prefix_siteid_android + CrossPromotionManager.Instance.repositoryName; }
    }

    public string Af_ad
    {
        get { return af_ad; }
    }

    public string Af_cost_value
    {
        get { return "0.0"; }
    }

    public string Zone
    {
        get { return zone; }
        set
        {
            zone = value;
            // info is created in Awake, so a Zone set before Awake changes only the field, and the
            // "c" entry still starts empty.
            if (info != null)
            {
                info["c"] = value;
            }
        }
    }

    public string RepoName { get { return repoName; } }

    [SerializeField]
    string app_id_android;
    
    [SerializeField]
    string app_id_ios;

    [SerializeField]
    string af_ad;

    string af_cost_value_android;
    string af_cost_value_ios;

    string zone;

    Dictionary<string, string> info;

    public bool isImpressed;
    public bool IsImpressed
    {
        get
        {
            return isImpressed;
        }
    }

    void Awake()
    {
        info = new Dictionary<string, string>()
        {
            {"appid", App_id},
            {"af_siteid", Af_siteid},
            {"af_ad", af_ad},
            {"pid", string.Empty},
            {"af_cost_model", string.Empty},
            {"af_cost_currency", string.Empty},
            {"af_cost_value", Af_cost_value},
            {"c", string.Empty}
        };

        // Keeps the text before the first '-'; for example, "abc-def" gives "abc", and an af_ad
        // without '-' is kept whole.
        repoName = af_ad.Split('-')[0];
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        isImpressed = false;
    }
    
    public void OnClick()
    {
        Debugger.Log("OnClick " + App_id);

        // Skips the next interstitial once and sends the click event before the store page for
        // App_id opens.
        PriveLio.Context.AdManager.SkipInterstitialOnce();
        AppsFlyerCustomSender.SendCPClickEvent( info );
        
        NativeInterface.OpenStore(App_id);
    }

    public void Impress()
    {
        // Set before the event is sent, so the frame's Update sees the impression and does not
        // call Impress again while the object stays enabled.
        isImpressed = true;

        Debugger.Log("Impress " + App_id);
        AppsFlyerCustomSender.SendCPImpressionEvent( info );
    }

}
