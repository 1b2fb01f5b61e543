using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.ProductionScreen.Base;

namespace DRAVEVIO.Robotics.ProductionScreen
{
	/// <summary>
	/// Represents All Collections of Requests.
	/// </summary>
	internal class AttentionCollection
	{
		#region Constructors and Init

		/// <summary>
		/// Starts with an empty queue; the view snapshot is only taken when the first request
		/// arrives.
		/// </summary>
		internal AttentionCollection()
		{
			_collection = new List<AttentionRequest>();
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Name of current Module
		/// </summary>
		internal const string CURRENT_MODULE = "AttentionCollection";
		/// <summary>
		/// The collection where the TP apps and the widgets are gathered. 
		/// </summary>
		private List<AttentionRequest> _collection = null;

		/// <summary>
		/// Max pending request.
		/// </summary>
		const int MAX_NUMBER_OF_REQUESTS = 10;

		#endregion

		#region Properties

		/// <summary>
		/// Get a boolean value indicating whether the attention framework has incoming requests.
		/// </summary>
		public bool HasRequests
		{
			// The queue is kept sorted, so a non-empty list always has its front request at index
			// 0.
			get { return _collection.Count > 0; }
		}

		/// <summary>
		/// Gets the highest priority request
		/// </summary>
		/// <value>The next.</value>
		public AttentionRequest Next
		{
			// Never returns null: an empty queue yields a fresh instance with IsEmpty set, so
			// callers test IsEmpty instead of null.
			get
			{
				AttentionRequest next = AttentionRequest.Empty;
				if (_collection.Count > 0)
					next = _collection[0];
				return next;
			}
		}

		/// <summary>
		/// Gets the number of requests.
		/// </summary>
		/// <value>The number of requests.</value>
		public int NumberOfRequests
		{
			get
			{
				return _collection.Count;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Used to sort the pending request collection.
		/// </summary>
		private void SortCollection()
		{
			// Sorting a list of zero or one item is skipped because the order cannot change.
			if (_collection.Count > 1)
			{
				_collection.Sort(delegate(AttentionRequest x, AttentionRequest y)
				{
					// Evaluate by priority
					if (x.Priority == y.Priority)
					{ // same priority, latest request first
						// Equal priorities put the newest request first, so the most recent
						// request wins among peers.
						return -x.TimeStamp.CompareTo(y.TimeStamp);
					}
					// Otherwise, rank requests based on priority, highest first
					return -x.Priority.CompareTo(y.Priority);
				});
			}
		}

		/// <summary>
		/// Adds the request.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns></returns>
		internal AttentionRequestReply AddRequest(AttentionRequest request)
		{
			// null means this entity has no request yet
			AttentionRequest existing = null;

			// First check the max number of req to be safe
			if (_collection.Count >= MAX_NUMBER_OF_REQUESTS)
			{
				return AttentionRequestReply.TooManyPendingRequests;
			}

			// If the list was empty before we store the current state
			if (_collection.Count <= 0)
				ProductionScreen.Instance.StoreCurrentView();

			// One entity holds at most one request: a repeat at the same or lower priority is
			// rejected, a higher one replaces the old entry.
			try
			{
				// Look for this entity in the list
				existing = _collection.Find(delegate(AttentionRequest x) { return x.Entity == request.Entity; });
				// If in the list, check new priority
				if (existing != null)
				{
					// If the previous request is at the same priority level or higher, return.
					if (existing.Priority >= request.Priority)
						return AttentionRequestReply.AlreadyInUse;

					// Else remove old before adding the higher priority one
					_collection.Remove(existing);
				}

				// Add the new entity
				_collection.Add(request);
				// The result is decided after sorting: Ok only when the new request landed at the
				// front, otherwise it waits in the queue.
				SortCollection();
				if (Next == request)
					return AttentionRequestReply.Ok;
				else
					return AttentionRequestReply.AcceptedInQueue;
			}
			catch (Exception e)
			{
				// Any failure is logged and reported as InternalError instead of being thrown to
				// the requester.
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return AttentionRequestReply.InternalError;
			}
		}

		/// <summary>
		/// Removes the request for entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		internal void RemoveRequestForEntity(Object entity)
		{
			// Removing an entity that is not queued does nothing; the rest are sorted again either
			// way.
			try
			{
				// Look for this entity in the list
				AttentionRequest existing = _collection.Find(delegate(AttentionRequest x) { return x.Entity == entity; });
				// If in the list, remove it
				if (existing != null)
					_collection.Remove(existing);
				// And if there are, sort the rest
				if (_collection.Count > 0)
					SortCollection();
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
			}
		}

		#endregion
	}
}
