/*
 * Keeps the player's resource totals and runs purchases as a two-step invoice flow: TryReserve
 * takes an invoice's prices out of the storage and records the invoice, then Pay settles it by
 * dropping the record, which leaves the resources spent, or TryUnReserve adds the prices back and
 * drops it. A single instance, set in Awake, is reached through GetInstance, and Start registers
 * it with the default database manager for saving through Store and Restore. Restore hands the
 * replacement of the totals to a coroutine that waits for the application to finish initializing.
 */
using UnityEngine;
using System.Collections.Generic;

using TowerDefence.Save;
using TowerDefence.Units;


namespace TowerDefence.Core {

  [System.Serializable]
  public class GameResource {
    public GameResourceType Type;
    public float Amount;

    public GameResource() {}
    public GameResource(GameResourceType aType) {
      Type = aType;
    }
    public GameResource(GameResourceType aType, float anAmount) {
      Type = aType;
      Amount = anAmount;
    }
  }

  public class GameResourceManger: MonoBehaviour, IDatabaseItem {
    public GameObject ResourcePrefab;

    /// <summary>
    /// Set by the most recent Awake and cleared by OnReset, so GetInstance returns null before
    /// Awake or after a reset.
    /// </summary>
    private static GameResourceManger instance;
    public GameResourceStorage storage = new GameResourceStorage();
    /// <summary>
    /// Invoices whose prices are currently held out of storage. They are matched with List.Contains
    /// and Remove, so by Equals.
    /// </summary>
    private List<Invoice> reserved = new List<Invoice>();

    public void Awake() {
      instance = this;
    }

    public void Start() {
      DatabaseManagerFactory.GetDefaultDatabaseManager().Register(this);
    }

    public static GameResourceManger GetInstance() {
      return instance;
    }

    public void AddResourceDelegate(IGameResourceChangeDelegate aDelegate) {
      storage.AddResourceDelegate(aDelegate);
    }

    public bool IfResourcesEnough(List<GameResource> prices) {
      return storage.IfResourcesEnough(prices);
    }

    public void OnReset() {
      instance = null;
    }

    public bool TryReserve(Invoice invoice) {
      lock(this) {
        // Reserving an invoice that is already held reports success and charges nothing a second
        // time.
        if(reserved.Contains(invoice))
          return true;

        // A false from this pass, which passes false, ends the attempt before the second pass,
        // which passes true, is reached.
        foreach(GameResource resource in invoice.GetPrices()) {
          if(!storage.RemoveResourceValue(resource, false))
            return false;
        }
        
        // A type listed twice can fail here; what was already taken is given back.
        List<GameResource> taken = new List<GameResource>();
        foreach(GameResource resource in invoice.GetPrices()) {
          if(!storage.RemoveResourceValue(resource, true)) {
            storage.AddResources(taken);
            return false;
          }
          taken.Add(resource);
        }
        
        reserved.Add(invoice);

        return true;
      }
    }

    /// <summary>
    /// An invoice that is not held returns true without touching storage; otherwise every price is
    /// added back before the record is removed.
    /// </summary>
    public bool TryUnReserve(Invoice invoice) {
      lock(this) {
        if(!reserved.Contains(invoice))
          return true;

        foreach(GameResource resource in invoice.GetPrices()) {
          storage.AddResourceValue(resource);
        }

        reserved.Remove(invoice);
        return true;
      }
    }

    /// <summary>
    /// Succeeds only after a successful TryReserve. The resources were taken then, so settling just
    /// drops the record; unknown invoices return false.
    /// </summary>
    public bool Pay(Invoice invoice) {
      lock(this) {
        if(!reserved.Contains(invoice))
          return false;

        reserved.Remove(invoice);
        return true;
      }
    }

    public bool AddResources(ResourcePack pack) {
      lock(this) {
        storage.AddResources(pack.Resources());
        return true;
      }
    }

    public ISaveData Store(int index) {
      GameResourceManagerSaveData data = new GameResourceManagerSaveData(index);
      data.Resources = storage.resources;
      return data;
    }

    public void Restore(ISaveData saveData) {
      GameResourceManagerSaveData data = (GameResourceManagerSaveData)saveData;
      StartCoroutine(restoure(data));
    }

    System.Collections.IEnumerator restoure(GameResourceManagerSaveData saveData) {
      // Polled at the end of each frame until ApplicationManager reports Initialized. On a first
      // run the saved totals are never applied.
      while(!ApplicationManager.GetInstance().Initialized) {
        yield return new WaitForEndOfFrame();
      }

      if(ApplicationManager.GetInstance().IsTheFirstRun())
        yield break;
      
      storage.ReplaceResources(saveData.Resources);
    }
  }
}
