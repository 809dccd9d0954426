/*
 * Shows queued messages one at a time on this object's GUIText, each with a font-size pulse, a
 * particle effect and a coin sound. Update checks the queue once per MinDelayTime. It also turns
 * coins earned through CoinsEarnerController into a localized message and a DALPetExp coin credit.
 * The text is hidden once ShowDuration has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DAL;
using I2.Loc;

public class Messager : MonoBehaviour
{
	public string CurrentMessage;
	public float LastTime;
	private int coin_count;

	/// <summary>
	/// Static, so every Messager shares one queue and PutMessage needs no instance; messages leave
	/// in arrival order.
	/// </summary>
	static Queue<string> MessageQueue = new Queue<string>();

	public float MinDelayTime = 1f, ShowDuration = 3f;
	public int MaxGUIFontSize = 34;

	public float m_dt;
	public float m_dv;
	public float v;
	public float r = 0.4f;

	public ParticleSystem one_effect;
	public ParticleSystem overone_effect;

	public AudioSource coin_sound;

	void Start()
	{
		MaxGUIFontSize = Screen.width / 10;
	}

	void Update()
	{
		if (LastTime + MinDelayTime <= Time.time)
		{
			DisplayNextMessage();
			LastTime = Time.time;
		}

		// 代替金币时，有金币收集管理器发提示
		if (CoinsEarnerController.IsEarned()) {
			int coins = CoinsEarnerController.ExtractCoins();
			// StartEffect reads this when a message is later dequeued, to choose between the two
			// particle effects.
			coin_count = coins;
			PutMessage (string.Format (LocalizationManager.GetTermTranslation ("messager_earncoin_{0}"),coins));
			DALPetExp.AddCoin (coins);
		}

		if (m_dt >= ShowDuration) {
						StopEffect ();
				} else {
						m_dt += Time.deltaTime;

						// 光效
						m_dv = Mathf.Clamp01 (m_dt / ShowDuration);
						// Example: ShowDuration 3 and m_dt 0.6 give m_dv 0.2 and v 0.5, so
						// MaxGUIFontSize 80 yields size 41; the +1 keeps the size at least 1 when
						// v reaches 0.
						if (m_dv < r) {
								v = m_dv / r;
						} else {
								// With r 0.4, v rises to 1 at 40% of the duration, then falls
								// linearly to 0 at the end.
								v = 1 - (m_dv - r) / (1 - r);
						}
				
						// 字体大小闪烁
						this.GetComponent<GUIText> ().fontSize = (int)(MaxGUIFontSize * v) + 1; 
				}
	}

	private void DisplayNextMessage()
	{
		if (MessageQueue.Count == 0)
		{
			// No new messages so don't any progress
			return;
		}
		
		// Get the next message
		CurrentMessage = MessageQueue.Dequeue();

		// Display it to the screen
		GetComponent<GUIText>().text = CurrentMessage;

		StartEffect (coin_count);
	}

	void StartEffect(int count){
		// Resetting m_dt restarts the pulse in Update and keeps StopEffect from hiding the new
		// text at once.
		m_dt = 0;
		GetComponent<GUIText>().enabled = true;
		GetComponent<GUIText>().fontSize = MaxGUIFontSize;

		// 颗粒效果
		if (count <= 3) {
			one_effect.Play ();
		} else {
			overone_effect.Play();
		}

		// 播放声音
		coin_sound.Play ();
	}

	void StopEffect(){
		GetComponent<GUIText>().enabled = false;
	}

	public static void PutMessage(string msg) 
	{
		MessageQueue.Enqueue(msg);
	}
}
