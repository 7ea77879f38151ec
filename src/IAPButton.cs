/*
 * Switches a purchase button between an offline state and a priced state; SetPrice records that
 * price data arrived and shows the price.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPButton : MonoBehaviour {

	public bool hasData;

	public Text priceLine;
	public Button buyButton;
	
	public Text headerLine;
	public Text offline;

	public void DisableIAP() {
	
		priceLine.gameObject.SetActive(false);
		headerLine.gameObject.SetActive(false);
		offline.gameObject.SetActive(true);
		// Disabling only the Button component stops clicks while the button stays visible.
		buyButton.enabled = false;
	}

	public void SetPrice(string price) {

		hasData = true;
		priceLine.text = price;

		EnableIAP();
	}

	public void EnableIAP() {

		priceLine.gameObject.SetActive(true);
		headerLine.gameObject.SetActive(true);
		offline.gameObject.SetActive(false);
		buyButton.enabled = true;
	}
}
