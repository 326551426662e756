/*
 * At start, reads CSV rows from a text resource and strips "_ADID", "_UUID" and "_GUID" from
 * Profile.ADID. For each row whose second column matches that id, ignoring case, it grants a
 * Wallet amount once, marked by a PlayerPrefs flag.
 */
using UnityEngine;

using PriveLio;

public class LocalTicketManager : MonoBehaviour
{
	
    void Start()
    {
        TextAsset ticketData = Resources.Load( "tickets") as TextAsset;
        string[] lines = ticketData.text.Split('\n');
        // The last element after Split is dropped; this is the empty piece after a trailing
        // newline, but a final row with no newline is not read.
        int numLines = lines.Length-1;
        
        string adid = Profile.ADID;
        adid = adid.Replace("_ADID", "" );
        adid = adid.Replace("_UUID", "" );
        adid = adid.Replace("_GUID", "" );

        for( int i=0; i<numLines; ++i )
        {
            string[] infos = lines[i].Split(',');
            // A row needs at least four columns; for example, "r1,X,coin,5" with adid "X" gives
            // the key "r1Xcoin5".
            string key = infos[0] + adid + infos[2] + infos[3];
            
            if( infos[1].ToLower() == adid.ToLower() &&
                PlayerPrefs.GetInt(key, 0)==0 )
            {
                // The flag is saved before Wallet.Gain, so a later start skips a row it has
                // already granted.
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
                Wallet.Gain( infos[2], int.Parse(infos[3]), null );            
            }
        }
    }    
    
    void Update()
    {
    }
}
