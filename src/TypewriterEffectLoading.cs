/*
 * Reveals a label's text one character at a time at charsPerSecond, waiting twice as long after
 * '.', '!', '?' and line breaks. For example, at 40 per second a character takes 0.025 s and a
 * full stop 0.05 s. In loop mode it waits at offset -1 until startLoop is set, then restarts one
 * interval after finishing and re-reads the label's processed text.
 */
using UnityEngine;

public class TypewriterEffectLoading : MonoBehaviour
{
	public bool Done
	{
		get
		{
			return this.done;
		}
	}

	private void Start()
	{
		if (this.mLabel == null)
		{
			this.mLabel = base.GetComponent<UILabel>();
			this.mText = this.mLabel.processedText;
			if (this.isLoop)
			{
				this.mOffset = -1;
			}
		}
		this.done = false;
	}

	private void Update()
	{
		if (!this.done)
		{
			if (this.mOffset < this.mText.Length)
			{
				if (this.isLoop && this.mOffset == -1)
				{
					this.mLabel.text = string.Empty;
					if (this.startLoop)
					{
						this.mOffset = 0;
					}
				}
				else if (this.mNextChar <= RealTime.time)
				{
					this.charsPerSecond = Mathf.Max(1, this.charsPerSecond);
					float num = 1f / (float)this.charsPerSecond;
					char c = this.mText[this.mOffset];
					if (c == '.' || c == '\n' || c == '!' || c == '?')
					{
						num *= 2f;
					}
					// ParseSymbol moves mOffset past a whole markup symbol so that symbol appears
					// at once, and the pre-increment then includes the current character.
					NGUIText.ParseSymbol(this.mText, ref this.mOffset);
					this.mNextChar = RealTime.time + num;
					this.mLabel.text = this.mText.Substring(0, ++this.mOffset);
				}
			}
			else
			{
				this.done = true;
			}
		}
		else if (this.isLoop && this.mNextChar <= RealTime.time)
		{
			float num2 = 1f / (float)this.charsPerSecond;
			this.mNextChar = RealTime.time + num2;
			this.mOffset = 0;
			this.mText = this.mLabel.processedText;
			this.mLabel.text = string.Empty;
			this.done = false;
		}
	}

	public int charsPerSecond = 40;

	public bool isLoop;

	[Space(5f)]
	[Header("Debug references")]
	[Space(2f)]
	public bool startLoop;

	public bool done;

	private UILabel mLabel;

	private string mText;

	private int mOffset;

	private float mNextChar;
}
