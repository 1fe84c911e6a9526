/*
 * Drives the store screen: it shows the hint count, spends 20 hints to unlock levels, and buys 10
 * hints through Prime31 IAP. A purchase blocks further presses and shows a wait label. When the
 * IAP callback arrives it calls EnableButtons, which restores the label, and hints are added only
 * if the callback reports success.
 */
using UnityEngine;

using Prime31;

public class StoreManager : MonoBehaviour
{
	public SpriteText text;

	public UIButton iPhoneUnlockButton;
	public UIButton iPhoneHintButton;
	public UIButton iPhoneFreeHintButton;
	public UIButton androidHintButton;

	private bool pressEnabled = true;
	private bool canUpdateOnEnable = false;

	public static StoreManager instance = null;

	private string unlockStartText;
	private string hintStartText;
	private string androidHintStartText;

	private bool disableIAP = false;

	void Awake()
	{
		if (!instance)
		{
			instance = this;
		}
		if(androidHintButton != null)
		{
			// Points the EZ GUI button's press handler at this component.
			androidHintButton.scriptWithMethodToInvoke = this;
			androidHintStartText = androidHintButton.Text;
		}
	}

	void Start()
	{
		// On first activation OnEnable runs before Start, so this flag limits OnEnable's refresh
		// to later re-enables.
		canUpdateOnEnable = true;
		SetText();
	}

	void OnEnable()
	{
		if(canUpdateOnEnable)
		{
			this.SetText();
			UpdateUnlockButton(!GameManager.unlockLevelsCheat);
		}
	}

	public void SetText()
	{
		int hints = GameManager.GetHintCount();
		text.Text = "Hints: " + hints;
	}

	public void UpdateUnlockButton(bool enabled)
	{
		iPhoneUnlockButton.controlIsEnabled = enabled;
	}

	public void EnableButtons()
	{
		if(androidHintButton != null)
		{
			androidHintButton.Text = androidHintStartText;
		}
		pressEnabled = true;
	}

	public void BuyUnlockLevelsWithHintsPressed()
	{
		// For example, 25 hints leave 5 and unlock the levels, while 19 hints do nothing.
		if(GameManager.GetHintCount() >= 20)
		{
			GameManager.UseHints(20);
			GameManager.UnlockLevels();
		}
	}

	public void FreeHintsPressed()
	{
	}
	
	public void Buy10HintsPressed()
	{
		if(!pressEnabled || disableIAP)
		{
			return;
		}

		GameManager.PlayButtonPress();
		pressEnabled = false;
		
		if(androidHintButton != null)
		{
			androidHintButton.Text = "Please Wait";
		}

		Prime31.IAP.purchaseConsumableProduct(Prefs.IAP_HINTS, (did, err) =>
		{
			Debug.Log("purchasing product stupidninjasfree.10_hints result: " + did);
			instance.EnableButtons();
			if(did)
			{
				GameManager.AddHints(10);
			}
		});
	}

	public void DisableIAP()
	{
		disableIAP = true;
		if(androidHintButton != null)
		{
			Destroy(androidHintButton.gameObject);
		}
	}
}
