/*
 * Removes cached entities that no scope still needs. PruneUnusedEntities takes every entity
 * tracked by any scope's tracker, plus the roots that pass IsNeeded, and extends that set with
 * everything reachable from it. It evicts each root that is outside the set and is not of a
 * tracked type or a subtype of one. It then invalidates queries over the evicted entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Data;
using C1.Data.ClientDb;
using C1.Data.ClientDb.Metadata;

internal abstract class CacheEntityPruner
{
	protected abstract bool ExtractRelationships { get; }
	protected abstract IEnumerable<object> GetRootEntities();
	protected abstract bool IsNeeded(object entity);
	protected abstract void EvictEntity(object entity);

	protected ClientCacheBase Cache { get; private set; }

	IEnumerable<EntityTracker> Trackers
	{
		get { return Cache.Scopes.Select(scope => scope.EntityTracker); }
	}

	public CacheEntityPruner(ClientCacheBase cache)
	{
		Cache = cache;
	}

	// Adds every entity reachable from the given ones to the set.
	void AddReachableEntities(HashSet<object> entities)
	{
		// Breadth-first walk: a collection is replaced by its elements, and any other entity by
		// its relationships when ExtractRelationships is set. HashSet.Add stops any object from
		// being queued twice, which also ends cycles.
		var pending = new Queue<object>(entities);
		Action<object> enqueue = e =>
		{
			if (entities.Add(e))
				pending.Enqueue(e);
		};
		Action<IEnumerable<object>> enqueueAll = list =>
		{
			foreach (var e in list)
				enqueue(e);
		};

		var database = Cache.Database;
		ClientEntityType entityType = null;
		while (pending.Any())
		{
			var entity = pending.Dequeue();
			var collection = entity as IEnumerable;
			if (collection != null)
			{
				enqueueAll(collection.OfType<object>());
			}
			else if (ExtractRelationships)
			{
				var clrType = entity.GetType();
				// The entity type is reused while consecutive entities share a CLR type. Types the
				// database rejects are skipped.
				if (entityType == null || entityType.ClrType != clrType)
				{
					var foundType = database.GetEntityType(entity.GetType());
					if (foundType == null)
						continue;
					entityType = foundType;
				}
				enqueueAll(entityType.ExtractRelationships(entity));
			}
		}
	}

	public void PruneUnusedEntities()
	{
		var entities = GetRootEntities().ToList();

		var neededEntities = new HashSet<object>(Trackers.SelectMany(t => t.TrackedEntities).Concat(entities.Where(IsNeeded)));
		AddReachableEntities(neededEntities);

		var neededEntityTypes = new HashSet<Type>(Trackers.SelectMany(t => t.TrackedTypes));

		var unused = entities.Where(e =>
			!neededEntityTypes.Contains(e.GetType())
			&& !neededEntities.Contains(e)
			&& !neededEntityTypes.Any(t => t.IsAssignableFrom(e.GetType()))).ToList();

		if (unused.Count == 0)
			return;

		foreach (var entity in unused)
			EvictEntity(entity);

		Cache.Database.InvalidateQueriesFor(unused);
	}
}
