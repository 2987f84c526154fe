/*
 * Accepts only the digits 0 to 9, inserting each at the caret and moving the caret past it; any
 * other character is rejected by returning zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TMPro {
	[System.Serializable]
	public class TMP_DigitValidator : TMP_InputValidator {

		public override char Validate(ref string text, ref int pos, char ch) {
			if (ch >= '0' && ch <= '9') {
				text = text.Insert(pos, ch.ToString());
				pos += 1;
				return ch;
			}
			return (char)0;
		}
	}
}
