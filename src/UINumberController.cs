/*
 * Draws an integer as one sprite per digit slot. Awake loads every sprite under the Resources path
 * "Number" and maps each digit character to the sprite at the matching index, so the loaded order
 * must put 0 through 9 at indices 0 through 9. SetNumber pads with blanks and SetPadNumber pads
 * with zeros.
 */
using UnityEngine;
using System.Collections;

public class UINumberController : MonoBehaviour
{
	[SerializeField] private SpriteRenderer[] _numbers;

	private Hashtable _strNumber = new Hashtable();

	private void Awake()
	{
		Sprite[] spriteNumbers = Resources.LoadAll<Sprite>("Number");
		_strNumber["0"] = spriteNumbers[0];
		_strNumber["1"] = spriteNumbers[1];
		_strNumber["2"] = spriteNumbers[2];
		_strNumber["3"] = spriteNumbers[3];
		_strNumber["4"] = spriteNumbers[4];
		_strNumber["5"] = spriteNumbers[5];
		_strNumber["6"] = spriteNumbers[6];
		_strNumber["7"] = spriteNumbers[7];
		_strNumber["8"] = spriteNumbers[8];
		_strNumber["9"] = spriteNumbers[9];
	}

	public void SetNumber(int num)
	{
		// PadLeft fills with spaces, for which the table has no key. The lookup then gives null
		// and that slot shows no sprite; for example 42 in four slots becomes "  42".
		string number = num.ToString().PadLeft(_numbers.Length);

		for(int i = 0; i < _numbers.Length; i++)
		{
			char c = number[i];
			Sprite numberSprite = (Sprite)_strNumber[c.ToString()];
			_numbers[i].sprite = numberSprite;
		}
	}

	public void SetPadNumber(int num)
	{
		// The "D" format pads with zeros, so 42 in four slots becomes "0042".
		string number = num.ToString("D" + _numbers.Length.ToString());

		for (int i = 0; i < _numbers.Length; i++)
		{
			char c = number[i];
			Sprite numberSprite = (Sprite)_strNumber[c.ToString()];
			_numbers[i].sprite = numberSprite;
		}
	}
}
