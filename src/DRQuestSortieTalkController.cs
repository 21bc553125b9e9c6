/*
 * Builds the talk for the player's current quest route, at most once per managed id, and reports
 * whether it can start and whether it has ended. Initialize leaves currentTalkSystem null when the
 * route has no talk, the timeline is empty or the id was already saved. IsEndTalk and CanStart
 * treat null as ended and not startable.
 */
using System.Collections.Generic;
using UnityEngine;

public class DRQuestSortieTalkController : MonoBehaviour
{
    [SerializeField]
    private DRTalkSystemController prefabTalkSystem;

    private DRTalkSystemController currentTalkSystem;

    private long talkManagedId;

    public void CreateTalkSystem()
    {
        Initialize();
    }

    public void End()
    {
        // Expects a talk object to exist, which is why EndTalk calls this only when CanStart is
        // true.
        GameObject.Destroy( currentTalkSystem.gameObject );
    }

    public bool IsEndTalk
    {
        get
        {
            // A missing talk counts as ended, so a waiting loop finishes at once.
            if ( currentTalkSystem == null )
            {
                return true;
            }

            return currentTalkSystem.IsEnd;
        }
    }

    public bool CanStart
    {
        get
        {
            if ( currentTalkSystem == null )
            {
                return false;
            }

            return _CanStart( currentTalkSystem.TalkTimeLineList );
        }
    }

    private bool _CanStart( List<DRData.DRDataTalkTimeline> list )
    {
        return list.Count != 0;
    }

    private void Initialize()
    {
        var routeId = DRData.DRDataManager.Instance.QuestManager.PlayerCurrentQuest.Route.ID;
        
        if ( ! DRData.DRDataManager.Instance.TalkManager.HasKey( DRData.ETalkPurposeType.QuestRouteId, routeId ) )
        {
            return;
        }

        var talkTimeLineList = DRData.DRDataManager.Instance.TalkManager.GetTalkTimelineData( DRData.ETalkPurposeType.QuestRouteId, routeId );
        talkManagedId        = DRData.DRDataManager.Instance.TalkManager.GetTalkManagedID( DRData.ETalkPurposeType.QuestRouteId, routeId );

        if ( ! _CanStart( talkTimeLineList ) )
        {
            return;
        }

        // A managed id that is already saved means this talk was shown before, so it is skipped.
        if ( DRTalkSystemPlayerPrefs.HasKey( talkManagedId ) )
        {
            return;
        }

        var newObject = DRUtility.Instantiate( prefabTalkSystem.gameObject, transform );
        currentTalkSystem = newObject.GetComponent<DRTalkSystemController>();
        currentTalkSystem.Initialize( talkTimeLineList );

        // The id is saved when the talk is created, so the talk counts as seen even if play is cut
        // short.
        DRTalkSystemPlayerPrefs.Save( talkManagedId );
    }
}
