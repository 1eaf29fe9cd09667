/*
 * Shows a floating combat number: Play reveals the hidden text, puts "+" before heals, and fires
 * the Damage or Heal animator trigger, while a zero value shows nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatText : MonoBehaviour {
	Animator anim;
	Text text;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		text = GetComponent<Text>();
		text.enabled = false;
	}
	public void Play(int value, bool isDamage) {
		string type = "Damage";
		string start = string.Empty;
		if (value == 0)
		{
			return;
		}
		if (!isDamage)
		{
			type = "Heal";
			start = "+";
		}
		text.enabled = true;
		text.text = start + value.ToString();
		anim.SetTrigger(type);
	}
}
