/*
 * Connects the Soomla store's events to the game's UI, ads and rewards. Start subscribes the
 * handlers, then initializes the store if it is not yet initialized. Once the store reports it is
 * ready, ads are set up from the ad-removal balance, both ruby labels are filled, the first
 * character is granted, and a character unlock is offered if affordable. Purchase, cancel, error
 * and restore events show or hide a progress bar and open localized pop-ups.
 */
using UnityEngine;
using System;
using Soomla.Store;
using com.ralvetro.services.Analytics;

public class IStoreEvents : MonoBehaviour {

	//Events
	void Start () {
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

		// Subscribing before initializing means the OnSoomlaStoreInitialized event raised by
		// Initialize is not missed. The guard stops a second instance from initializing the store
		// again.
		if(!SoomlaStore.Initialized) {
			SoomlaStore.Initialize (new IStoreCredits ());
		}
	}

	// Removes what Start added, so a destroyed instance gets no more events.
	void OnDestroy () {
		StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased -= OnItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
	}

	/// <summary>
	/// Static, so the two restore handlers are added at most once per process, however many
	/// instances call this. OnDestroy does not remove them.
	/// </summary>
	private static Boolean isRestoreTransactionInitialized;
	public void InitializeRestoreTransactionEvents () {
		if(!isRestoreTransactionInitialized) {
			isRestoreTransactionInitialized = true;
			StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		}
	}

	//Events action
	private void OnSoomlaStoreInitialized () {

		//Initialize ads
		Boolean isRemoveAdPurchased = IStore.GetBalance(".removead")>0 ? true : false;
		// The ad-removal item counts as bought when its balance is above zero, so a balance of 0
		// passes false and 1 passes true.
		AdManager.Initialize (isRemoveAdPurchased);

		AdExpert.CheckToRemoveAd ();

		//Update balance
		ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance ("vc").ToString ();
		ContextMenu.Instance.MenuRubyBalance.text = IStore.GetBalance ("vc").ToString ();

		//Give first character
		if(!IStore.IsPurchased("char1")) {
			// Granted only when not yet owned, so the first store start gives the starting
			// character and later starts leave it unchanged.
			IStore.Give ("char1", 1);
		}

		//Is to ULOCK NEW PLAYER
		IncentiveService.Instance.CheckToUnlockCharacter ();
	}

	private void OnItemPurchaseStarted (PurchasableVirtualItem pv) {
		// Only these two items show the progress bar; any other purchase starts without it.
		if (pv.ID.Equals (".removead") || pv.ID.Equals (".1000rubies")) {
			Notification.Instance.ShowProgressBar (delegate(bool isShowing) {});
		}
	}

	private void OnItemPurchased (PurchasableVirtualItem pv, string payload) {
		// Hidden before the ID check, so the bar from OnItemPurchaseStarted goes away whatever was
		// bought.
		Notification.Instance.HideProgressBar ();
		if (pv.ID.Equals (".removead")) {
			AnalyticsService.Report("Ad_Remove_Purchased");
			AdExpert.CheckToRemoveAd ();
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.removed_all_ad)), Notification.TYPE.SUCCESS);
		}

		if (pv.ID.Equals (".1000rubies")) {
			AnalyticsService.Report("Ruby_Purchased");
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), Notification.TYPE.SUCCESS);
		}
	}

	private void OnCurrencyBalanceChanged (VirtualCurrency vc, int balance, int amountAdded) {
		// Any currency change, including grants from offers and the wheel, refreshes the purchase
		// screen balance and the menu bar's.
		PurchaseManager.Insatnce.UpdateBalance ();
		ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance ("vc").ToString ();
		ContextMenu.Instance.MenuRubyBalance.text = IStore.GetBalance ("vc").ToString ();
	}

	/// <summary>
	/// Reached only after InitializeRestoreTransactionEvents has run; the bar it shows is hidden
	/// again in OnRestoreTransactionsFinished.
	/// </summary>
	private void OnRestoreTransactionsStarted () {
		Notification.Instance.ShowProgressBar (delegate(bool isShowing) {});
	}

	/// <summary>
	/// A cancellation and an unexpected store error end the same way: the bar is hidden and the
	/// same purchase-problem pop-up opens.
	/// </summary>
	private void OnMarketPurchaseCancelled (PurchasableVirtualItem pv) {
		Notification.Instance.HideProgressBar ();
		Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), Notification.TYPE.ERROR);
	}

	private void OnRestoreTransactionsFinished (Boolean success) {
		Notification.Instance.HideProgressBar ();
		if (success) {
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.restored_all_items)), Notification.TYPE.SUCCESS);
		} else {
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_restore_purchase)), Notification.TYPE.ERROR);
		}
		
		// Runs after both outcomes, since a restore may bring back the ad-removal item.
		AdExpert.CheckToRemoveAd ();
	}

	private void OnUnexpectedStoreError (int error) {
		Notification.Instance.HideProgressBar ();
		Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), Notification.TYPE.ERROR);
	}

}
