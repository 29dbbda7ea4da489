/*
 * Defines the payloads of game messages, from chat text and turn progress to icon moves, ads,
 * speeches, interviews and election results. The message classes derive from GAMEMSG_GENERIC, so
 * each one inherits the integer tag iType and adds the fields that one kind of message carries.
 * Nearly every class is marked [System.Serializable], so its public fields, nested data such as
 * GameSetupData, MapEvent or PollingData included, can be serialized as one object.
 * SerializableVector3 carries Unity positions inside these messages and converts to and from
 * Vector3 implicitly. The classes hold data only; nothing here builds, reads or sends them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GAMEMSG_GENERIC
{
	/// <summary>
	/// Tag telling which kind of message this is; the constructor sets 0 and no class here assigns
	/// another value, so any other value comes from the code that builds the message.
	/// </summary>
	public int iType;

	public GAMEMSG_GENERIC()
	{
		iType = 0;
	}
}

[System.Serializable]
public class GAMEMSG_STARTGAMEDATA : GAMEMSG_GENERIC
{
	public string guid;
}



[System.Serializable]
public class GAMEMSG_BUFFER : GAMEMSG_GENERIC
{
	/// <summary>
	/// Only a size travels here; the class has no byte field, so the data this size describes is
	/// not part of the object.
	/// </summary>
	public int dwSize; 
}


[System.Serializable]
public class GAMEMSG_FILE_BUFFER: GAMEMSG_GENERIC
{
	public string szFileName;
	public GameMsgFileTypes ulFileType;
	public int ulPlayer;
	/// <summary>
	/// Nothing here checks that dwSize equals pBuffer.Length; the two fields are set independently.
	/// </summary>
	public int dwSize;
	public byte[] pBuffer;
}

[System.Serializable]
public class GAMEMSG_USERINFODATA : GAMEMSG_GENERIC
{
	public string szAddressURL;
}



[System.Serializable]
public class GAMEMSG_URLDATA : GAMEMSG_GENERIC
{
	public int dwNumURL;
	public string aszAddressURL;
}

[System.Serializable]
public class GAMEMSG_CHATDATA : GAMEMSG_GENERIC
{
	public int ulPlayerID;
	public string msg;
};

/* Turn number and progress ratio.
*/
[System.Serializable]
public class GAMEMSG_TURNDATA : GAMEMSG_GENERIC
{
	public int ulWeek;
	public int ulTurn;
	public float fPercentDone;
};

[System.Serializable]
public class GAMEMSG_CANDIDATEINFO : GAMEMSG_GENERIC
{
	public string szManager;
	public string szCandidateID;
	public int ulCandidateHomeState;

	public string szRunningMateID;
	public int ulRunningMateHomeState;
	public int ulIncumbency;
	public int ulParty;
};

[System.Serializable]
public class GAMEMSG_WORLDDATA : GAMEMSG_GENERIC
{
	public GameSetupData data;
}

[System.Serializable]
public class SerializableVector3
{
	public float x;
	public float y;
	public float z;

	public SerializableVector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>
	/// Reads the three fields of v3, so converting a null SerializableVector3 throws
	/// NullReferenceException.
	/// </summary>
	public static implicit operator Vector3(SerializableVector3 v3)
	{
		return new Vector3(v3.x, v3.y, v3.z); 
	}

	/// <summary>
	/// Vector3 is a struct and can't be null, so this direction always succeeds and allocates a new
	/// object on each conversion.
	/// </summary>
	public static implicit operator SerializableVector3(Vector3 v3)
	{
		return new SerializableVector3(v3.x, v3.y, v3.z); 
	}
}

[System.Serializable]
public class GAMEMSG_ICONDATA : GAMEMSG_GENERIC
{
	public string strUID;
	public MAP_ICON_DATA IconData;
};

/// <summary>
/// Inherits strUID and IconData, so a move message names the icon and carries its data alongside
/// the destination, turn range and costs.
/// </summary>
[System.Serializable]
public class GAMEMSG_ICONMOVEDATA : GAMEMSG_ICONDATA
{
	public int lStateID;
	public SerializableVector3 vDestPos;
	public int lStartTurn;
	public int lEndTurn;
	public int MoveSpeed;
	public int lHeadStart;
	
	public int lStaminaCost;
	public int lMonetaryCost;
};

[System.Serializable]
public class GAMEMSG_ADDATA : GAMEMSG_GENERIC
{
	public AdSetupData	AdData;
	public int			lStartTurn;
	public string		ulAdID;
	/// <summary>
	/// The field initializer runs in the constructor, so a message built without setting this field
	/// adds to the news by default.
	/// </summary>
	public bool			shouldAddToNews = true; // OPTIONAL
}

[System.Serializable]
public class AdSetupData
{
	public int			iPlayerTargeted;
	public int			iPlayerWhoCreated;
	public string		strIssueTag;
	public bool			bInSupportOfIssue;
	public int			stateID;
	public bool			singleStateOnly;
	public float		ideologyEnthusiasmBonus;
	/// <summary>
	/// Defaults to 1.0f when the sender leaves it unset.
	/// </summary>
	public float		costModifier = 1.0f; // Optional.
}

[System.Serializable]
public class GAMEMSG_SPEECHDATA : GAMEMSG_GENERIC
{
	public int	ulPlayerID;
	public int ulTargetID;
	public int ulStateID;
	public bool bPosition;
	public int fChangeInStance;
	public int fChangeInScoreD;
	public int fChangeInScoreR;
	public int fChangeInScoreI;
	public int fChangeInEnthusiasm;


	public bool bIsRunningMate;
	public string szIssue;
};

[System.Serializable]
public class GAMEMSG_FUNDRAISEDATA : GAMEMSG_GENERIC
{
	public int	ulPlayerID;
	public int	lNewFunds;
};

[System.Serializable]
public class GAMEMSG_HQDATA : GAMEMSG_GENERIC
{
	public int ulPlayerID;
	public int ulStateID;
	public int ulHQType;
	public int lID;
};


[System.Serializable]
public class GAMEMSG_WEEKREQUESTDATA : GAMEMSG_GENERIC
{
	public int ulPlayerID;
};

[System.Serializable]
public class GAMEMSG_BUILDCAPITALDATA : GAMEMSG_GENERIC
{
	public int ulPlayerID;
};

public class GAMEMSG_INTERVIEWDATA : GAMEMSG_GENERIC
{
	public int ulPlayerID;
	public int ulStateID;
	public string szForum;
	public string szQuestion;
	/// <summary>
	/// No initializer, so the list stays null until the sender assigns one.
	/// </summary>
	public List<string> szResponses;
};


[System.Serializable]
public class GAMEMSG_INTERVIEWRESPONSEDATA : GAMEMSG_GENERIC
{
	public int ulPlayerID;
	public int ulStateID;
	public string szResponse;
};

[System.Serializable]
public class GAMEMSG_INTERVIEWSETUPDATA : GAMEMSG_GENERIC
{
	public int ulStateID;
	public int ulAttendee;
	public string szForum;
	public string szIssue;
};

[System.Serializable]
public class GAMEMSG_SPAWNRANDOMEVENTDATA : GAMEMSG_GENERIC
{
	public string szRandomEventName;
	public int	ulTargetPlayerID;
};

[System.Serializable]
public class GAMEMSG_INTERVIEWATTENDDATA : GAMEMSG_GENERIC
{
	public int ulInterviewID;
	public int ulAttendee;		//ulPlayerID of who is answering
};

[System.Serializable]
public class GAMEMSG_DELETEICONDATA : GAMEMSG_GENERIC
{
	public string strIconID;
};

[System.Serializable]
public class GAMEMSG_ANIMATIONDATA : GAMEMSG_GENERIC
{
	public SerializableVector3	vPosWorld;
	public int					ulAnimType;
};

[System.Serializable]
public class GAMEMSG_INTERVIEWTIMERDATA : GAMEMSG_GENERIC
{
	//holds the value, in seconds, of the interview time remaining
	public int ulSeconds;
};

[System.Serializable]
public class GAMEMSG_ELECTIONRESULTSDATA : GAMEMSG_GENERIC
{
	/// <summary>
	/// Each new instance allocates 100 zeroed ints, so a state whose winner was never written reads
	/// as 0.
	/// </summary>
	public int[] aWinner = new int[100]; //100 is StateCount
};


[System.Serializable]
public class GAMEMSG_ACTIVISTDATA : GAMEMSG_GENERIC
{
	public int ulState;
	public int ulOwnerID;
	public int paType;
	public int  iCost;
	public string  strID;
};


[System.Serializable]
public class GAMEMSG_RUNNINGMATEDATA : GAMEMSG_GENERIC
{
	public int ulOwnerID; 
	public string candidateID;
};

[System.Serializable]
public class GAMEMSG_ENDORSEMENTDATA : GAMEMSG_GENERIC
{
	public string szSpecialInterest;
	public int ulPlayer;
};

[System.Serializable]
public class GAMEMSG_READYSTATUSDATA : GAMEMSG_GENERIC
{
	public int	ulPlayerID;
	public bool bReady;
};


[System.Serializable]
public class GAMEMSG_AVAILABLEGAMESBUFFER : GAMEMSG_GENERIC
{
	public int dwNumAvailableGames;
	public int dwSize;
	
	/// <summary>
	/// dwNumAvailableGames and dwSize are plain fields; nothing here ties either of them to
	/// pBuffer.Length.
	/// </summary>
	public byte[] pBuffer;
}

[System.Serializable]
public class GAMEMSG_PURCHASEIDEOLOGY : GAMEMSG_GENERIC
{
	public int	iPlayerPurchaser;
	public string strIdeologyTag;
	public int	iPurchaseCost;
};

[System.Serializable]
public class GAMEMSG_PLAYERBANKRUPTCYDONOR : GAMEMSG_GENERIC
{
	public int iPlayerID;
};


[System.Serializable]
public class GAMEMSG_TOWNHALL_ATTEND : GAMEMSG_GENERIC
{
	public int iAttendingPlayer;
	public int iState; // State whose town hall is being attended.
	public int iTurnNum;
};


[System.Serializable]
public class GAMEMSG_MAP_EVENT : GAMEMSG_GENERIC
{
	public MapEvent mapEvent;
};

[System.Serializable]
public class GAMEMSG_POLLING_DATA : GAMEMSG_GENERIC
{
	public PollingData pollingData;
}

[System.Serializable]
public class GAMEMSG_COIN_FLIPS : GAMEMSG_GENERIC
{
	/// <summary>
	/// Null until assigned, so to a reader a missing list and an empty list are different states.
	/// </summary>
	public List<int> coinFlips;
}

[System.Serializable]
public class GAMEMSG_SAVE_GAME : GAMEMSG_GENERIC
{
	/// <summary>
	/// Wraps a whole save as a message, so saved state goes through the same serialization as the
	/// other message classes.
	/// </summary>
	public SaveAndLoadGame.SaveGameData	data;
}
