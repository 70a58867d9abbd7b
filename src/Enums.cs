/*
 * Game-wide enumerations for items, plants, quests, vehicles, camera changes, chests, invites,
 * looping and mirroring.
 */
using System;

public enum AnimationType
{
	NONE = 0,
	PERCENT = 1,
	FRAME = 2,
	SITUATION = 3,
	STATIC = 4,
}

/// <summary>
/// Has no access modifier, so it is internal to this assembly.
/// </summary>
enum CASINO_STATE
{
	READY = 0,
	SPIN = 1,
}

public enum CharacterAction
{
	action = 0,
	sit = 1,
	eat = 2,
}

public enum DropType
{
	NONE = 0,
	FIELD = 1,
	TABLE = 2,
}

public enum FBQuestStage
{
	NONE = 0,
	LOGIN = 1,
	LIKE = 2,
	INVITE = 3,
}

public enum ItemCategory
{
	HIDDEN = 0,
	SEED = 1,
	PRODUCT = 2,
	TOOL = 3,
}

public enum PlaintState
{
	EMPTY = 0,
	SOW = 1,
	GROW = 2,
	READY = 3,
	HARVEST = 4,
	BROKEN = 5,
	/// <summary>
	/// NONE is 6 here rather than 0, so a field left at its default reads EMPTY.
	/// </summary>
	NONE = 6,
}

/// <summary>
/// Stored as a byte, and no member has the value 1.
/// </summary>
public enum PlatformTypes : byte
{
	ANDROID = 0,
	AMAZON = 2,
	IOS = 3,
	WEB = 4,
	EDITOR = 5,
}

public enum ShopCategory
{
	Farm = 0,
	Decorations = 1,
}

/// <summary>
/// Serializable so it can be stored in serialized data; NONE is 7, so a default value reads ENTITY.
/// </summary>
[Serializable]
public enum StoryQuestType
{
	ENTITY = 0,
	STATE = 1,
	TOWNSTATE = 2,
	SPENDITEM = 3,
	GETITEM = 4,
	SPECIAL = 5,
	SPEEDUP = 6,
	NONE = 7,
}

public enum bankPromoIcons
{
	NONE = 0,
	BEST = 1,
	HOT = 2,
	HIT = 3,
	NEW = 4,
}

public enum carDestEnum
{
	SIMPLE = 0,
	SHOP_PRODUCT = 1,
	SHOP_MONEY = 2,
}

public enum carStateEnum
{
	IDLE = 0,
	DONE = 1,
	DELIVER = 2,
	RETURN = 3,
}

public enum changeViewType
{
	NONE = 0,
	RANDOM = 1,
	SERIESLY = 2,
	TODEFAULT = 3,
	MOVING = 4,
	MOVINGBACK = 5,
}

public enum chestType
{
	IRON = 0,
	BRONZE = 1,
	SILVER = 2,
	GOLD = 3,
}

public enum disType
{
	NEEDLEVEL = 0,
	NEEDENTITY = 1,
	MAXCOUNT = 2,
}

public enum friendInviteState
{
	NONE = 0,
	CHOOSEN = 1,
	SENT = 2,
	INVITED = 3,
}

public enum loopType
{
	NONE = 0,
	PERMANENT = 1,
	DELAYED = 2,
	SYNC = 3,
}

public enum mirrorType
{
	NOCHANGE = 0,
	YES = 1,
	NO = 2,
	RANDOM = 3,
}
