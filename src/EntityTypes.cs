/// <summary>
/// Enum list of entity type
/// </summary>
public enum EntityTypes 
{
	/// <summary>
	/// NONE is 0, the default of an unset field; values follow declaration order, so inserting an
	/// entry shifts all later numbers.
	/// </summary>
	NONE,
	GARDENBED,			// garden flower bed
	ANIMAL,				// animals (hen, cow, pig)
	HOUSE,				// house (Honey house, Dairy house ...)
	FACTORY,			// factory (Bakery ...)
	STORAGE,			// storehouse
	MOB,				// james
	CAR,				// lorry, truck, sedan
	TREE,				// honey tree
	BUILDING,			// decor building (school, library, metalwork factory ...)
	WILD,				// wild animal (fox, wolf, bear)
	PADDOCK,			// paddock for animal
	TERRITORY,			// territory
	FRUIT,				// Orange, coco tree ...
	MINE,	            // mine
	MAILBOX,            
    DEADPLANT,
    DECOR,             //  декор (статуи, заборы, другие случайные каменюки)
    VILLA,             // домик виллы
    WELL
}
