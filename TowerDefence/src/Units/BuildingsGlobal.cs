/*
 * Scene singleton that holds the building catalogue configured on the component. Awake stores the
 * instance and appends the tower and trap entries to BuildingsInfos, so that lookups by prefab
 * name or by type search one list. It also creates the single BuildingHandler lazily.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class BuildingsGlobal:MonoBehaviour
	{
		public List<BuildingInfo> BuildingsInfos;
		public List<TowerInfo> TowersInfos;
		public List<BuildingInfo> TrapInfos;
		BuildingHandler buildingHandler; 
		private static BuildingsGlobal instance;

		void Awake ()
		{
			instance=this;

			// Towers and traps go after the plain buildings, so a lookup returns the first match
			// in that order.
			foreach(TowerInfo ti in TowersInfos)
			{
				BuildingsInfos.Add(ti);
			}

			foreach(BuildingInfo bi in TrapInfos)
			{
				BuildingsInfos.Add(bi);
			}
		}

		public static BuildingsGlobal GetInstance ()
		{
			return instance;
		}


		public GameObject GetPrefab(string name)
		{
			foreach(BuildingInfo bi in BuildingsInfos)
			{
				if(bi.GamePrefab.name==name)
				{
					return bi.GamePrefab;

				}
			}
			return null;
		}

		/// <summary>
		/// Cells with an Unknown building type return null without searching the list.
		/// </summary>
		public BuildingInfo GetBuildingsInfo(GridCell cell)
		{
			if (cell.BuildingType==BuildingType.Unknown)
			{
				return null;
			}
			return  GetBuildingsInfo(cell.BuildingType);
		}

		public BuildingInfo GetBuildingsInfo(BuildingType bType)
		{
			foreach(BuildingInfo bi in BuildingsInfos)
			{
				if(bi.BuildingType==bType)
				{
					return bi;
				}
			}
			return null;
		}

		/// <summary>
		/// Created on first request, so the handler's scan for tagged scene buildings happens at
		/// that moment rather than at Awake.
		/// </summary>
		public IBuildingHandler GetHandler()
		{
			if(buildingHandler==null)
			{
				buildingHandler=new BuildingHandler();
			}
			return buildingHandler;
		}

		/// <summary>
		/// Relies on House1 to House3 being consecutive enum values.
		/// </summary>
		public  static bool IsHouse(BuildingType aType)
		{
			return (aType >= BuildingType.House1 && aType <= BuildingType.House3);
		}
	}

	[Serializable]
	public class BuildingInfo
	{
		public BuildingType BuildingType;
		public GameObject GamePrefab;
		public GameObject UIPrefab;
		public List<GameResource> Prices;

		/// <summary>
		/// A resource type with no entry in Prices counts as a price of 0.
		/// </summary>
		public float GetPrice (GameResourceType type)
		{
			GameResource gr=GetGameResource(type);
			return gr!=null?gr.Amount:0;
		}

		public GameResource GetGameResource(GameResourceType type)
		{
			foreach(GameResource gr in Prices)
			{
				if(gr.Type==type)
				{
					return gr;
				}
			}
			return null;
		}
	}

	[Serializable]
	public class TowerInfo:BuildingInfo
	{
		
	}
		
	[Serializable]
	public class EntitiesInfo
	{
		public Entity Entity;
		public GameTechnicalLevel TechnicalLevel;
	}

}
