/*
 * Holds one lazily created MetaManager that maps each registered manager's concrete runtime type
 * to its instance. Managers add and remove themselves, are found by exact type, and CreateMap runs
 * OnMapCreate on all of them before any OnMapCreated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MetaManager
{
	private static MetaManager instance;
	private Dictionary<Type, IManager> managers = new Dictionary<Type, IManager>();
	
	public static MetaManager Get()
	{
		if (instance == null)
		{
			instance = new MetaManager();
		}
		return instance;
	}

	/// <summary>
	/// Lookup uses typeof(T) exactly, so a base type finds nothing; a missing entry converts to
	/// null, and a found entry already has runtime type T, so ChangeType returns it unchanged.
	/// </summary>
	public T GetManager<T>()
	{
		var tType = typeof(T);
		IManager manager = null;
		managers.TryGetValue(tType, out manager);
		return (T) Convert.ChangeType(manager, tType);
	}

	/// <summary>
	/// A second manager of the same concrete type throws instead of replacing the first.
	/// </summary>
	public void Register(IManager manager)
	{
		Type type = manager.GetType();
		if (managers.ContainsKey(type))
		{
			throw new Exception("tried to register " + manager.name + " multiple times");
		}
		managers[type] = manager;
		Debug.Log("Registered manager " + type, manager); 
		
	}

	/// <summary>
	/// Unknown types are ignored, but a different instance under the same type throws and stays
	/// registered.
	/// </summary>
	public void Unregister(IManager manager)
	{	
		Type type = manager.GetType();
		IManager foundManager;
		if (!managers.TryGetValue(type, out foundManager))
		{
			return;
		}
		if (foundManager != manager)
		{
			throw new Exception("tried to unregister manager " + manager.name + " but it's not equal to the registered one");
		}
		
		managers.Remove(type);
		Debug.Log("Unregistered manager " + type, manager);
	}

	/// <summary>
	/// Two full passes, so every manager's OnMapCreate finishes before any OnMapCreated; order
	/// within a pass follows dictionary enumeration.
	/// </summary>
	public void CreateMap()
	{
		Debug.Log("On Map Create");
		foreach (var manager in managers.Values)
		{
			manager.OnMapCreate();
		}
		Debug.Log("On Map Created");
		foreach (var manager in managers.Values)
		{
			manager.OnMapCreated();
		}
	}
}
