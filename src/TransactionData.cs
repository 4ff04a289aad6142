/*
 * Tracks purchases by transaction id in two parallel maps, one to the product id and one to the
 * receipt and signature; add and remove key both maps by the same id.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TransactionData
{
	public Dictionary<string, string> dict;
	public Dictionary<string, ReceiptData> receipt;

	public TransactionData()
	{
		dict = new Dictionary<string, string>();
		receipt = new Dictionary<string, ReceiptData>();
	}

	public void add(string i_TransactionId, string i_ProductId, string i_Receipt, string i_Signature)
	{
		// An id already in dict is ignored, so a repeated add keeps the first product and receipt.
		if (dict.ContainsKey(i_TransactionId))
		{
			return;
		}

		ReceiptData newReceipt = new ReceiptData();
		newReceipt.receipt = i_Receipt;
		newReceipt.signature = i_Signature;

		// receipt is public and may have been set to null, so it is recreated before Add.
		if (receipt == null)
		{
			receipt = new Dictionary<string, ReceiptData>();
		}

		dict.Add(i_TransactionId, i_ProductId);
		receipt.Add(i_TransactionId, newReceipt);
	}

	public void remove(string i_TransactionId)
	{
		if (!dict.ContainsKey(i_TransactionId))
		{
			return;
		}

		dict.Remove(i_TransactionId);
		receipt.Remove(i_TransactionId);

		Debug.Log("RemoveTransaction::Transactionid:" + i_TransactionId);
	}
}
