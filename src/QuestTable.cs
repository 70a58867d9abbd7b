/*
 * Loads the "quest" table into static lookups: per-building lists of quest types, and coin price
 * and experience per name. A row whose first column is "name" is a header mapping column names to
 * indexes, so it must come before the data rows that read experience, coin and building through
 * those indexes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class QuestTable : TableBase
{
	public static Dictionary<string, List<ItemQuestType> >	buildings	= new Dictionary<string, List<ItemQuestType>>();
	public static Dictionary<string, int>					prices		= new Dictionary<string, int>();
	public static Dictionary<string, int>					exp			= new Dictionary<string, int>();
	
	public static void
	Load()
	{
		Hashtable	offs		= new Hashtable();
		Table		t			= Tables.GetTable( "quest" );
		
		foreach ( string s in t.lines )
		{
			string[]	cols	= s.Split ( '\t' );
			string		name	= cols[0];
			
			if ( name == string.Empty ) continue;
			
			if ( name == "name" )
			{
				for ( int n = 0; n < cols.Length; n++ )
				{
					offs.Add ( cols[n], n );
				}
			}
			else
			{
				ItemQuestType		reqItem	= new ItemQuestType();
				
				reqItem.name	= name;
				reqItem.reward	= new ItemPrice[2];
					
				reqItem.reward[0]	= new ItemPrice("experience", GetInt ( cols, offs["experience"], 0 ));
				reqItem.reward[1]	= new ItemPrice("coin", GetInt ( cols, offs["coin"], 0 ));
				
				// The first row for a name sets its price and experience; a repeated name is still
				// added to its buildings again.
				if(!prices.ContainsKey(name))prices[name] = reqItem.reward[1].count; /// цена монетками
				if(!exp.ContainsKey(name))exp[name]		  = reqItem.reward[0].count; /// кол-во опыта
				
				// The building cell is semicolon-separated and blanks are skipped, so "mill;
				// bakery;" adds the same quest type to two lists.
				string[]	avails		= GetCell( cols, offs["building"], string.Empty ).Split(';');

				foreach( string rawBuilding in avails )
				{
					string	building = rawBuilding.Trim();

					if ( building != string.Empty )
					{
						if ( !buildings.ContainsKey ( building ) )
						{
							buildings[building] = new List<ItemQuestType>();
						}
						
						buildings[building].Add( reqItem );
					}
				}
			}
		}
	}
	
	public static int
	ItemPrice(string pName, bool ruby = false)
	{
		if(prices.ContainsKey(pName))
		{
			// A ruby price is one eighth of the coin price, rounded up: 100 coins gives 12.5,
			// which becomes 13.
			if(ruby)return (int)Mathf.Ceil(prices[pName] * 0.125f); // когда указано руби - вычислить стоимость руби
			return prices[pName];
		}
		
		return 0;
	}
	
	public static int
	ItemExp(string pName)
	{
		// Load fills prices and exp with the same keys, so the prices check also guards exp.
		if(prices.ContainsKey(pName))
		{
			return exp[pName];
		}
		
		return 0;
	}
	
	public static List<ItemQuestType>	
	AvailItem(string mob)
	{
		// Unknown keys give null rather than an empty list; the returned list is the stored one.
		if(!buildings.ContainsKey(mob))return null;
		
		return buildings[mob];
	}
}
