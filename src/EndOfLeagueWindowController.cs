/*
 * Window controller bound to EndOfLeagueWindow, with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfLeagueWindowController : AbstractControllerWindow<EndOfLeagueWindow>
{
}
