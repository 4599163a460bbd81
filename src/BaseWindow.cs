/*
 * Base for NGUI windows. A subclass turns on a currency bar by overriding ResourcesWnd;
 * OnWindowOpen then creates that bar as a child, fills it from the player data and wires its
 * buttons. Each button hides this window and opens the shop with HandleReopen as the callback, so
 * closing the shop shows this window again and calls OnWindowResetOpen. OnWindowClose plays the
 * window's tween in reverse before destroying it.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour {
	
	private GameObject mResourcesWnd;
	
	public virtual bool ResourcesWnd{
		get{
			return false;
		}
	}
	
	public virtual string Name{
		get{
			return "返回";
		}
	}
	
	public virtual void HandleReopen()
	{
		// Uses Unity's overloaded null check, which is false once the window's object is
		// destroyed, so a late shop callback does nothing.
		if (this != null){
			NGUITools.SetActive(this.gameObject, true);
			OnWindowResetOpen();
		}
	}
	
	public virtual void OnWindowResetOpen()
	{
	}
	
	/// <summary>
	/// Needs mResourcesWnd, which only OnWindowOpen creates. Each call assigns the click handlers
	/// again rather than adding to them.
	/// </summary>
	public virtual void UpdateResources(PlayerData data)
	{
		if (ResourcesWnd == false){
			return;
		}
		
		UILabel gold = mResourcesWnd.transform.GetComponent<UILabel>("ButtonGold/LabelGold");
		gold.text = data.Gold.ToString();
		
		UILabel gem = mResourcesWnd.transform.GetComponent<UILabel>("ButtonRecharge/LabelGem");
		gem.text = data.Gem.ToString();
		
		UIEventListener.Get(mResourcesWnd.transform.Find("ButtonGold").gameObject).onClick = OpenBuyGoldWnd;
		UIEventListener.Get(mResourcesWnd.transform.Find("ButtonRecharge").gameObject).onClick = OpenRechargeWnd;
	}
	
	public virtual void OpenBuyGoldWnd(GameObject sender)
	{
		NGUITools.SetActive(this.gameObject, false);
		Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GOLD);
	}
	
	public virtual void OpenRechargeWnd(GameObject sender)
	{
		NGUITools.SetActive(this.gameObject, false);
		Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GEM);
	}
	
	public virtual void OnClickClose(GameObject sender)
	{
	}
	
	public void OnWindowOpen()
	{
		if (ResourcesWnd){
			
			GameObject wnd = Resources.Load<GameObject>("ResourcesWnd");
			
			if (!wnd){
				Debug.LogError("BaseWindow: 找不到预设体[ResourcesWnd]");
				return;
			}
			
			mResourcesWnd = NGUITools.AddChild(this.gameObject, wnd);
			
			UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
			
			// Three above the window's own panel, so the bar draws on top of it.
			mResourcesWnd.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 3;
		}
	}
	
	public void OnWindowClose()
	{
		WindowTween tween = gameObject.GetComponent<WindowTween>();
		
		// With no tween, or with timeScale at 0, the window is destroyed at once instead of
		// waiting for the reverse tween's finish callback.
		if (tween != null && Time.timeScale > 0){
			tween.PlayReverse();
			
			tween.OnFinishedHandler = delegate{
				DestroyWindow();
			};
		}else{
			DestroyWindow();
		}
	}
	
	private void DestroyWindow()
	{
		NGUITools.Destroy(gameObject);
	}
}
