/*
 * Persistent singleton dialog: CreateMessage shows the first child panel with text and stores two
 * callbacks, and each button click plays a sound, hides the panel, then runs its stored callback if
 * set. It also routes combat number requests to child CombatText components.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class YesNo : MonoBehaviour{


    private Text message;
    private Button yes, no;

    private UnityAction _yesAction, _noAction;


    public static YesNo instance;


    CombatText[] combatTexts;
    CombatText[] _combatTexts;
    public int[] mapper;

    void Start()
    {
        instance = this;
        message = transform.GetChild(0).GetComponentInChildren<Text>();



        Button[] buttons = GetComponentsInChildren<Button>();
        combatTexts = GetComponentsInChildren<CombatText>();



        // The first two Buttons found under this object, in hierarchy order, become yes and no.
        yes = buttons[0];
        no = buttons[1];
        yes.onClick.AddListener(() =>
        {
            SoundBase.Instance.PlayButtonClick();
         
           

                transform.GetChild(0).gameObject.SetActive(false);
                if (_yesAction != null)
                    _yesAction.Invoke();
           
        });
        
        no.onClick.AddListener(() =>
        {
			SoundBase.Instance.PlayButtonClick ();

            
                       

                transform.GetChild(0).gameObject.SetActive(false);
                if (_noAction != null)
                    _noAction.Invoke();
            
        });

        transform.GetChild(0).gameObject.SetActive(false);
        DontDestroyOnLoad(gameObject);
    }

    public void CreateMessage(string text, UnityAction YesEvent, UnityAction NoEvent)
    {
        transform.GetChild(0).gameObject.SetActive(true);
        message.text = text;
        _yesAction = YesEvent;
        _noAction = NoEvent;
    }


    public void PlayCombatText(int index, int value, bool isDamage)
    {
        // mapper turns the caller's index into a slot in combatTexts; an index outside either
        // array throws.
        combatTexts[mapper[index]].Play(value, isDamage);
    }
}
