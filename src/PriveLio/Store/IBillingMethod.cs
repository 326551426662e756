/*
 * Billing contract: initialization, purchase and restore report results through callbacks, plus
 * store-opening helpers.
 */
using System;

namespace PriveLio.Store
{
	public interface IBillingMethod : IDisposable
	{
		void Initialize(Action<string> callback);
		/// <summary>
		/// This redeclaration hides IDisposable.Dispose; one public Dispose in an implementing
		/// class satisfies both.
		/// </summary>
		new void Dispose();
		void Purchase(string productIdentifier, bool consumable, Action<string> callback);
		void RestoreAllTransactions(Action<string[]> callback);
		/// <summary>
		/// Both parameters are optional, so OpenStore() passes null and false.
		/// </summary>
		void OpenStore(string storeParam = null, bool reviewPage = false);
		void SearchStore(string keyword);
	}
}
