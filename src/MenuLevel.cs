/*
 * Configures one level button from the saved pack and level progress and, on click, opens
 * character selection or a popup.
 */
using UnityEngine;

public class MenuLevel : MonoBehaviour {

	public UIButton button;
	public UILabel label;
	public UISprite sprite;
	public int index;
	
	public void set(int _index){
		index = _index;

		// The label is one-based, so index 0 shows "1".
		label.text = string.Empty+(_index+1);
		
		// In a pack below the max pack, every level shows its key state. In the max pack, the max
		// level is current, lower levels show their key state and higher ones are locked; packs
		// past the max are locked too. For example, with max pack 2, max level 3 and current pack
		// 2, index 3 is current and index 5 is locked.
		if(VarsManager.Instance.CURRENT_PACK < VarsManager.Instance.getMaxPack()){
			if(VarsManager.Instance.hasKey(VarsManager.Instance.CURRENT_PACK,_index)){
				changeButton("btn_level_keyon");
			}else{
				changeButton("btn_level_keyout");
			}
		}else if( _index == VarsManager.Instance.getMaxLevel() && VarsManager.Instance.CURRENT_PACK == VarsManager.Instance.getMaxPack()){
			changeButton("btn_level_current");
		}else if(_index < VarsManager.Instance.getMaxLevel() 
		         && VarsManager.Instance.CURRENT_PACK == VarsManager.Instance.getMaxPack()){
			if(VarsManager.Instance.hasKey(VarsManager.Instance.CURRENT_PACK,_index)){
				changeButton("btn_level_keyon");
			}else{
				changeButton("btn_level_keyout");
			}
		}else{
			changeButton("btn_level_locked");
		}
	
	}

	/// <summary>
	/// All four states get the same sprite, so hover or press never changes the look.
	/// </summary>
	private void changeButton(string spriteName){
			button.normalSprite = spriteName;
			button.hoverSprite = spriteName;
			button.pressedSprite = spriteName;
			button.disabledSprite = spriteName;
	}

	private void OnClick(){
		
		// This is stored before the unlock check, so clicking a locked level still changes it.
		VarsManager.Instance.CURRENT_LEVEL = index;
		if(VarsManager.Instance.isLevelUnlocked(VarsManager.Instance.CURRENT_PACK,index)){
			UIHomeManager.Instance.switchDisplay(GlobalEnums.enumHomeRoot.CharacterSelection);
			SoundManager.Instance.PlaySound("sfx_menu_click");
		}else{
			FishScroll.Popup(ELLEDEX.Managers.TextManager.GetText("finishprevious"));
			SoundManager.Instance.PlaySound("sfx_menu_popup");
		}	
	}
}
