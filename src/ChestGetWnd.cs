/*
 * Shows the cars won in a draw. Bind with one unit ID puts that model in the central View with its
 * name and quality colour. With any other count it starts DelayTen, which reveals one grid slot
 * per ID every half second, and sets the backdrop to the default green. Awake caches the widgets,
 * so Bind must run after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 界面: 抽奖结果
/// </summary>
public class ChestGetWnd : BaseWindow
{
	private UILabel mLabelName;
	private Transform mView;
	private Transform mItemGridName;
	private Transform mItemGridView;
	private UISprite mSpriteQuality;

	public override void OnClickClose(GameObject sender)
	{
		Window<ChestGetWnd>.Close();
	}

	/// <summary>
	/// The list holds unit IDs. An empty list takes the multi-result branch, where the coroutine
	/// shows nothing.
	/// </summary>
	public void Bind(List<int> role)
	{
		if (role.Count == 1)
		{
			UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(role[0]);
			if (unitBase == null)
			{
				Debug.LogErrorFormat("ChestGetWnd: 找不到表格数据UnitBase[{0}]", role[0]);
				return;
			}
			
			GameObject prefab = Resources.Load<GameObject>(unitBase.Prefab + "_Show");
			if (prefab == null)
			{
				Debug.LogErrorFormat("ChestGetWnd: 找不到预设体[{0}]", unitBase.Prefab + "_Show");
				return;
			}
			
			GameObject car = NGUITools.AddChild(mView.gameObject, prefab);
			car.transform.localPosition = Vector3.zero;
			car.transform.localRotation = Quaternion.identity;
			car.transform.localScale = Vector3.one;
			NGUITools.SetLayer(car, car.layer);

			NGUITools.SetActive(mLabelName.gameObject, true);
			NGUITools.SetActive(mView.gameObject, true);

			mLabelName.text = string.Format("[{0}]{1}[-]", UIHelper.GetQualityColor(unitBase.Quality), Localization.Get(unitBase.Name));
			switch ((EItemQuality)unitBase.Quality)
			{
			case EItemQuality.BLUE:
				mSpriteQuality.color = new Color(52f / 255, 51f / 255, 153f / 255);
				break;
			case EItemQuality.PURPLE:
				mSpriteQuality.color = new Color(89f / 255, 38f / 255, 139f / 255);
				break;
			case EItemQuality.ORANGE:
				mSpriteQuality.color = new Color(166f / 255, 153f / 255, 51f / 255);
				break;
			default:
				mSpriteQuality.color = new Color(51f / 255, 135f / 255, 50f / 255);
				break;
			}
		}
		else
		{
			StartCoroutine("DelayTen", role);
			// The multi-result backdrop is always the default green, whatever the qualities drawn.
			mSpriteQuality.color = new Color(51f / 255, 135f / 255, 50f / 255);
		}
	}

	private void Awake()
	{
		mLabelName = transform.GetComponent<UILabel>("LabelName");
		mView = transform.Find("View");
		mItemGridName = transform.Find("ItemGridName");
		mItemGridView = transform.Find("ItemGridView");
		mSpriteQuality = transform.GetComponent<UISprite>("SpriteQuality");
	}

	/// <summary>
	/// The i-th ID goes into the i-th child of both grids, so each grid needs at least as many
	/// children as there are IDs.
	/// </summary>
	private IEnumerator DelayTen(List<int> role)
	{
		for (int i = 0; i < role.Count; i++)
		{
			UILabel labelName = mItemGridName.GetChild(i).GetComponent<UILabel>();
			Transform view = mItemGridView.GetChild(i);
			UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(role[i]);
			if (unitBase == null)
			{
				Debug.LogErrorFormat("ChestGetWnd: 找不到表格数据UnitBase[{0}]", role[i]);
				// The slot stays hidden and the next result is revealed.
				continue;
			}

			GameObject prefab = Resources.Load<GameObject>(unitBase.Prefab + "_Show");
			if (prefab == null)
			{
				Debug.LogErrorFormat("ChestGetWnd: 找不到预设体[{0}]", unitBase.Prefab + "_Show");
				continue;
			}
			
			GameObject car = NGUITools.AddChild(view.gameObject, prefab);
			car.transform.localPosition = Vector3.zero;
			car.transform.localRotation = Quaternion.identity;
			car.transform.localScale = Vector3.one;
			NGUITools.SetLayer(car, car.layer);

			NGUITools.SetActive(labelName.gameObject, true);
			NGUITools.SetActive(view.gameObject, true);
			
			labelName.text = string.Format("[{0}]{1}[-]", UIHelper.GetQualityColor(unitBase.Quality), Localization.Get(unitBase.Name));

			// Only a slot that was actually shown waits half a second; skipped entries add no
			// delay.
			yield return new WaitForSeconds(0.5F);
		}
	}
}
