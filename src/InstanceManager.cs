/*
 * Keeps a static name-to-group table: RegisterGroup overwrites any group with the same name, and
 * Groups[name] reads the table, throwing KeyNotFoundException for an unregistered name.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InstanceManager
{
	private static Indexer staticIndexer;
	private static Dictionary<string, InstanceGroup> groups = new Dictionary<string, InstanceGroup>();
	
	public sealed class Indexer
	{
		public InstanceGroup this[string name] { get { return groups [name]; } }
	}

	public static Indexer Groups { get { return staticIndexer ?? (staticIndexer = new Indexer ()); } }

	public static void RegisterGroup(InstanceGroup instanceGroup)
	{
		groups [instanceGroup.name] = instanceGroup;
	}
}
