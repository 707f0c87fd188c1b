/*
 * Shows one shop item, a paint or a wheel, as locked or unlocked, and handles its clicks. LoadData
 * must run first, because every click and unlock reads the item record it stores. Clicking an
 * unlocked item posts a ChangeColor or ChangeWheel notification. Clicking a locked item opens a
 * dialog that offers an ad or a cash purchase. That dialog later calls BuyYes or SuccedWatchADs,
 * which unlock the item, restyle it and post the same change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyButton : MonoBehaviour {
	public enum ItemType
	{
		wheel,
		paint
	}

	public Image paintColor;

	public Image button;

	public Image carlock;

	public Text needmoney;

	public GameDataEditor.GDEItemData data;

	public ItemType type;

	public bool watchToUnlock = true;

	public Image[] selectedFrame;

	public Image[] unSelectFrame;
	/// <summary>
	/// Toggles the select flag.
	/// </summary>
	/// <param name="isSelected">If set to <c>true</c> is selected.</param>
	public void ToggleSelectFlag(bool isSelected)
	{
		// Selected frames and unselected frames always take opposite states.
		for (int i = 0; i < selectedFrame.Length; i++)
		{
			selectedFrame[i].enabled = isSelected;
		}
		
		for (int i = 0; i < unSelectFrame.Length; i++)
		{
			unSelectFrame[i].enabled = !isSelected;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	public void LoadData(GameDataEditor.GDEItemData ndata)
	{
		data = ndata;
		// The stored record's isunlcok flag decides which look is applied.
		if(data.isunlcok)
			SetUnLock();
		else
			SetLock ();
	}

	public void OnClick()
	{
		MasterAudio.PlaySound("Menu_Click01");
		// The dialogs name their callbacks as strings, so renaming BuyYes, SuccedWatchADs or
		// TestCallback breaks the link silently.
		if(data.isunlcok)
			ChangeData();
		else
		{
			//lock
			if(watchToUnlock)
			{
				if(type == ItemType.paint)
					WatchAdToUnlockItem.AddInfo(this.gameObject,"Do you wanna unlock this PAINT?","TestCallback","SuccedWatchADs");
				if(type == ItemType.wheel)
					WatchAdToUnlockItem.AddInfo(this.gameObject,"Do you wanna unlock this TYRE?","TestCallback","SuccedWatchADs");
			}
			else{
				if(type == ItemType.paint)
					InfoWindowsCtrl.AddInfo(this.gameObject, "Do you wanna unlock this PAINT?", "BuyYes", false,"",true,data.money,"SuccedWatchADs");
				if(type == ItemType.wheel)
					InfoWindowsCtrl.AddInfo(this.gameObject, "Do you wanna unlock this TYRE?", "BuyYes", false,"",true,data.money,"SuccedWatchADs");
				}
		}
		
	}

	private void ChangeData()
	{
		if(type == ItemType.paint)
			NotificationCenter.DefaultCenter.PostNotification(this,"ChangeColor");
		if(type == ItemType.wheel)
			NotificationCenter.DefaultCenter.PostNotification(this,"ChangeWheel");
	}

	public void TestCallback()
	{
		Debug.Log("TestCallback");
	}

	private void BuyYes()
	{
		Debug.Log("Now Money " + Main.Sington().GetUserData().money + " - Target Money" + data.money); 
		// With 500 money and a price of 300, the purchase leaves 200 and unlocks the item. With
		// 200 money, it opens the not-enough-cash dialog instead, which leads to GoShop.
		if(Main.Sington().GetUserData().money >= data.money)
		{
			Main.Sington().GetUserData().money -= data.money;
			data.isunlcok = true;
			SetUnLock();
			ChangeData();
			MasterAudio.PlaySound("Buy");
		}
		else
		{
			InfoWindowsCtrl.AddInfo(this.gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop", false,"");
		}
	}

	private void SuccedWatchADs()
	{
		data.isunlcok = true;
		SetUnLock();
		ChangeData();
		MasterAudio.PlaySound("Buy");
	}

	private void GoShop()
	{
		ChangeScene.StartChange("Shop");
	}

	private void SetLock()
	{
		{
			// Multiplying a Color by 0.5 also halves its alpha, so alpha is reset to 1 to dim the
			// item without making it transparent.
			Color newColor = data.paintcolor * 0.5f;
			if(type == ItemType.paint)
			{	
				newColor.a = 1;
				paintColor.color = newColor;
			}

			if(type == ItemType.wheel)
			{
				newColor = Color.white * 0.5f;
				newColor.a = 1;
				paintColor.sprite = Resources.Load<Sprite>("Icon/"+ data.icon);

				paintColor.SetNativeSize();
			}
		}

		{
			Color newColor = Color.white * 0.5f;
			newColor.a = 1;
			button.color = newColor;
			carlock.gameObject.SetActive(true);
			needmoney.text = "" + data.money;
			// Locked items hide their unselected frames; SetUnLock turns them back on.
			for (int i = 0; i < unSelectFrame.Length; i++)
			{
				unSelectFrame[i].enabled = false;
			}
		}
	}

	private void SetUnLock()
	{
		paintColor.color = data.paintcolor;

		if(type == ItemType.wheel)
		{
			// Wheels show an icon sprite in its true colours, so the paint tint set above is
			// replaced with white.
			paintColor.sprite = Resources.Load<Sprite>("Icon/"+ data.icon);
			paintColor.SetNativeSize();
			paintColor.color = Color.white;
		}
		button.color = Color.white;
		carlock.gameObject.SetActive(false);
		for (int i = 0; i < unSelectFrame.Length; i++)
		{
			unSelectFrame[i].enabled = true;
		}
	}

}
