/*
 * Battle-screen half canvas that holds a reference to the timeline UI for other code to reach.
 */
using DG.Tweening;
using MonsterLove.StateMachine;
using UnityEngine;
using UnityEngine.EventSystems;

public class BattleScreenCanvas : ScreenHalfCanvas
{
    public TimelineUI timelineManager;
}
