/*
 * Reveals fullText in label a few characters at a time on a countdown timer. It waits
 * typingInterval2 after 、。？！ and typingInterval1 after anything else.
 */
using UnityEngine;

public class TypeWriter : MonoBehaviour {
	int _charIndex;
	CountDownTimer _timer = new CountDownTimer();

	public UILabel label;
	public string fullText = string.Empty;
	public float typingInterval1 = 0.1f, typingInterval2 = 1f;

	public bool done { get { return label.text == fullText; } }

	public void StartTyping(string text) {
		fullText = text;
		_charIndex = 0;
		_timer.Reset();
	}

	float typingInterval {
		get {
			var preChar = fullText[_charIndex-1];
			if (preChar == '、' || preChar == '。' || preChar == '？' || preChar == '！') {
				return typingInterval2;
			}else {
				return typingInterval1;
			}
		}
	}

	int typingCharCount {
		get {
			// A run of newlines is revealed together with the next character, clamped to the
			// remaining text. At index 2 of "ab\n\ncd" it reveals "\n\nc", three characters.
			var forward = _charIndex;
			while (forward < fullText.Length && fullText[forward] == '\n') forward++;
			return Mathf.Min(1 + (forward - _charIndex), fullText.Length - _charIndex);
		}
	}

	void Update() {
		if (_charIndex < fullText.Length && _timer.isZero) {
			var charCount = typingCharCount;
			label.text = fullText.Substring(0, _charIndex + charCount);
			_charIndex += charCount;
			_timer.Restart(typingInterval);
		}
	}
}
