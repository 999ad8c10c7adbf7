/*
 * Returns the product with the smallest quantity that is at least minQuantity, or null if there is
 * none; e.g. quantities 500, 100, 250 with minimum 200 give 250.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using unity.uCommons.store;

namespace wordox.utils.extensions
{
	public static class StoreExtensions
	{

		public static IStoreProduct FindFirstWithMinQuantity(this List<IStoreProduct> list, int minQuantity){
			// Sorting a copy leaves the caller's list order unchanged.
			List<IStoreProduct> sorted = new List<IStoreProduct> (list);
			sorted.Sort (delegate (IStoreProduct a, IStoreProduct b) {
				return a.quantity.CompareTo (b.quantity);
			});
			return sorted.Find (delegate(IStoreProduct x) {
				return x.quantity >= minQuantity;
			});
		}

	}
}
