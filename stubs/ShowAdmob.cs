// Stand-in for the ShowAdmob ad service: no ad network; each call logs one line.
using UnityEngine;

public class ShowAdmob
{
    public static ShowAdmob Instance { get; } = new ShowAdmob();

    public void RequestShowBigBanner() => Debug.Log("ShowAdmob: big banner requested");

    public void ShowBigBanner() => Debug.Log("ShowAdmob: big banner shown");
}
