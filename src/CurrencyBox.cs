/*
 * Shows a currency balance that counts toward its real value instead of jumping to it.
 * UpdateWallet reads the target from the currency manager, and Update steps the shown amount each
 * frame and redraws the text through Refresh.
 */
using UnityEngine;

using TMPro;

public class CurrencyBox : MonoBehaviour
{
	public CurrencyManager.Currency currency;

	public TextMeshPro counter;
	public string textFormat;

	int realAmount;
	/// <summary>
	/// Starting at -1 makes the first Update differ from a zero balance, so the counter is drawn
	/// once.
	/// </summary>
	int displayAmount = -1;

	void Start()
	{
		StoreManager.instance.AddCurrencyDisplayer(this);
	}

	public void Refresh()
	{
		if (string.IsNullOrEmpty(textFormat))
		{
			counter.SetText("{0}", displayAmount);
		}
		else
		{
			counter.SetText(textFormat, displayAmount);
		}
	}

	public void UpdateWallet()
	{
		realAmount = Game.currencyManager.CheckBalance(currency);
	}

	void Update()
	{
		if ( displayAmount != realAmount)
		{
			int dif = realAmount - displayAmount;

			if (Mathf.Abs(dif) > 10)
			{
				// move a third of the remaining difference each frame
				displayAmount += dif / 3;

				if (displayAmount > realAmount)
					displayAmount = realAmount;
			}
			else
			{
				displayAmount = realAmount;
			}

			Refresh();
		}
	}
}
