/*
 * Runs a fixed sequence of popup checks in enum order, stops at the first check that returns true,
 * and remembers where it stopped. _boon holds the next check to run, and _checking drives the
 * loop. StartChecking resumes from _boon unless it is given another starting check.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.managers;
using wordox.utils.conditionUtils;

public class SvcCheckBoon : Svc<SvcCheckBoon>
{
	
	public enum Boons
	{
		RubyConvert,
		HallOfFame,
		LeagueReward,
		HelpFriends,
		AskFriends,
		Rating,
		GuestWarning
	}

	private bool _checking = false;

	private AppRatingCtrDelegate _appRatingDelegate;

	private Boons _boon;

	protected override string GetLogColor()
	{
		return "#456123";
	}

	/// <summary>
	/// Runs synchronously until a check succeeds or the sequence ends. Passing RubyConvert keeps
	/// the stored position instead of restarting, so a call with no argument resumes after the last
	/// check that fired.
	/// </summary>
	public void StartChecking(Boons name = Boons.RubyConvert)
	{
		if(name != Boons.RubyConvert)
		{
			_boon = name;
		}
		_checking = true;

		while(_checking)
		{
			RunCheck();
		}
	}

	public void StopChecking()
	{
		_checking = false;
	}

	public void RunCheck()	
	{			
		if(!_checking)
			return;
		
		switch(_boon)
		{
			case Boons.RubyConvert:
				// Each case advances _boon before it checks, so a check that fires is not run
				// again on the next call.
				_boon += 1;
				if(Svc<SvcPlayerInventory>.Instance.TryToChangeRuby())
					StopChecking();					
				break;
			case Boons.LeagueReward:
				_boon += 1;
				if(Svc<SvcLeagues>.Instance.CheckEndOfLeague())
					StopChecking();	
				break;
			case Boons.HelpFriends:
				_boon += 1;
				if(Svc<SvcHelpFriends>.Instance.CanShowPopup())
					StopChecking();
				break;
			case Boons.AskFriends:
				_boon += 1;
				if(Svc<SvcAskFriendsHelp>.Instance.CanShowPopup())
					StopChecking();
				break;
			case Boons.Rating:
				_boon += 1;
				if(_appRatingDelegate == null)		
					_appRatingDelegate = new AppRatingCtrDelegate();
				if(_appRatingDelegate.checkRatingIsNeeded())
					StopChecking();
				break;
			case Boons.HallOfFame:
				_boon += 1;
				if(Svc<SvcHallOfFame>.Instance.CheckForPresencePopup())
					StopChecking();
				break;
			case Boons.GuestWarning:
				_boon += 1;
				if(Svc<SvcPlayerStats>.Instance.ShowGuestWarningIfNeeded())
					StopChecking();
				break;
			// Reached when _boon is 7, one past GuestWarning: the loop ends and the position wraps
			// back to RubyConvert for the next start.
			default:
				StopChecking();
				if((int)_boon > 5)
					_boon = Boons.RubyConvert;
				break;
			
		}				
	}
}
