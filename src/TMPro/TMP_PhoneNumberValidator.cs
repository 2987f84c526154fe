/*
 * Builds a phone number of the form (555) 123-4567 as digits are typed, adding the brackets, space
 * and dash itself and rejecting non-digits by returning zero. Each digit is appended at the end of
 * the text whatever the caret position, and pos is then moved to the end of the result.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TMPro {
	[System.Serializable]
	public class TMP_PhoneNumberValidator : TMP_InputValidator {
		public override char Validate(ref string text, ref int pos, char ch) {
			Debug.Log("Trying to validate...");
			if (ch < '0' || ch > '9') {
				return (char)0;
			}
			int textSize = text.Length;
			// The loop runs up to and including x equal to the current length, and only that last
			// pass appends, so pos ends at the value its case sets. Example: "(55" has length 3,
			// so case 3 appends the digit plus ") ", giving length 6 and pos 6.
			for (int x = 0; x < textSize+1; x++) {
				switch (x) {
					case 0:
						if (x == textSize) {
							text = "(" + ch;
						}
						pos = 2;
						continue;
					case 1:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 2;
						continue;
					case 2:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 3;
						continue;
					case 3:
						if (x == textSize) {
							text = text + ch + ") ";
						}
						pos = 6;
						continue;
					// Cases 4, 5 and 9 restore a separator missing from shorter text: "(555" plus
					// 1 becomes "(555) 1".
					case 4:
						if (x == textSize) {
							text = text + ") " + ch;
						}
						pos = 7;
						continue;
					case 5:
						if (x == textSize) {
							text = text + " " + ch;
						}
						pos = 7;
						continue;
					case 6:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 7;
						continue;
					case 7:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 8;
						continue;
					case 8:
						if (x == textSize) {
							text = text + ch + "-";
						}
						pos = 10;
						continue;
					case 9:
						if (x == textSize) {
							text = text + "-" + ch;
						}
						pos = 11;
						continue;
					case 10:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 11;
						continue;
					case 11:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 12;
						continue;
					case 12:
						if (x == textSize) {
							text = text + ch;
						}
						pos = 13;
						continue;
					case 13:
						// This case exists to avoid insertion before it reaches max size
						break;
					// At length 14 or more no pass appends, so the text stays full; pos keeps the
					// 14 set on the x = 13 pass, and the digit is still returned.
					default:
						continue;
				}
				if (x == textSize) {
					text = text + ch;
				}
				pos = 14;
			}

			return ch;
		}
	}
}
