/*
 * Fills one level button in the picker from saved progress. An unlocked level has its lock hidden,
 * its rank sprite shown, and its saved banana and metre counts spelled out with digit prefabs. A
 * locked level has both info groups hidden.
 */
using UnityEngine;

public class LevelSelectorText : MonoBehaviour {
	
	public GameObject[] numSprite;
	public Sprite[] classSprite;
	public int currentLevel = 1;
	public Vector3 characterOffset = new Vector3 (1f, 0f, 0f);
	
	/// <summary>
	/// The digit count is the length of the decimal text; for example, 305 has 3.
	/// </summary>
	int GetNumberMaxBit(int num){
		return num.ToString ().Length;
	}
	
	/// <summary>
	/// Index 0 is the ones digit: for 305, index 0 reads '5' and index 2 reads '3'.
	/// </summary>
	int GetNumberBit(int num, int index){
		int maxBit = GetNumberMaxBit (num);
		return int.Parse (num.ToString () [maxBit - 1 - index].ToString ());
	}
	
	// Use this for initialization
	void Start () {
		int passLevel = PlayerPrefs.GetInt ("Pass Level");
		int get5s = PlayerPrefs.GetInt ("Get5S", 0);
		if (passLevel >= currentLevel
			|| get5s == 1 && currentLevel == 20) {
			int banana, meter, nClass;
			banana = PlayerPrefs.GetInt ("Level" + currentLevel + "/BananaCount");
			meter = PlayerPrefs.GetInt ("Level" + currentLevel + "/MeterCount");
			nClass = PlayerPrefs.GetInt("Level" + currentLevel + "/Class");
			Transform bananaNumeratorSlot, meterNumeratorSlot;
			bananaNumeratorSlot = transform.FindChild ("BananaInfo/Numerator");
			meterNumeratorSlot = transform.FindChild ("MetreInfo/Numerator");
			GameObject blockImg = transform.Find("Lock").gameObject;
			blockImg.SetActive(false);
			GameObject classImg = transform.Find("LevelLable/Class").gameObject;
			// nClass indexes classSprite directly, and an unsaved class reads as 0, so classSprite
			// needs an entry for every stored value, including 0.
			classImg.GetComponent<SpriteRenderer>().sprite = classSprite[nClass];

			int maxBit = GetNumberMaxBit (banana);
			// Digits are laid out right to left: the ones digit sits at the slot and each higher
			// digit one characterOffset further left. For example, 42 puts 2 at the slot and 4 at
			// x - 1.
			for (int i = 0; i < maxBit; i++) {
				GameObject numSlot = Instantiate(numSprite [GetNumberBit (banana, i)], bananaNumeratorSlot.position, Quaternion.identity) as GameObject;
				// Renaming drops Unity's (Clone) suffix so the instance carries the digit prefab's
				// name.
				numSlot.name =  numSprite [GetNumberBit (banana, i)].name;
				numSlot.transform.parent = bananaNumeratorSlot;
				// The digit was spawned at the slot's position, so after parenting, subtracting
				// the offset places it relative to the slot.
				numSlot.transform.localPosition -= characterOffset * i;

			}
			
			maxBit = GetNumberMaxBit (meter);
			for (int i = 0; i < maxBit; i++) {
				GameObject numSlot = Instantiate (numSprite [GetNumberBit (meter, i)], meterNumeratorSlot.position, Quaternion.identity) as GameObject;
				numSlot.name =  numSprite [GetNumberBit (meter, i)].name;
				numSlot.transform.parent = meterNumeratorSlot;
				numSlot.transform.localPosition -= characterOffset * i;
			}
		} else {
			transform.FindChild ("BananaInfo").gameObject.SetActive(false);
			transform.FindChild ("MetreInfo").gameObject.SetActive(false);
		}

	}
	// Update is called once per frame
	void Update () {

	}
}
