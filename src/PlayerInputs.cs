using UnityEngine;

public class PlayerInputs : MonoBehaviour {
	
	private static PlayerInputs _instance;

	// UI BUTTONS
	public GameObject uiBtnAction;
	public GameObject uiBtnJump;
	public GameObject uiBtnLeft;
	public GameObject uiBtnRight;

	private bool key = false;
	private bool buttonJump = false;
	private int front = 0;
	private int right = 0;
	
	public bool buttonJumpedStillPressed = false;

    public static PlayerInputs instance {
        get { return _instance;  }
    }
    void Awake () {
     	if(_instance != null && _instance != this)
	    {
			Destroy(this);//only one item must be present
			Destroy(this.gameObject);
	     	return;
    	}
    	_instance = this;

		if (uiBtnAction == null) {
			uiBtnAction = GameObject.Find ("btnAction");
		}
		if (uiBtnJump == null) {
			uiBtnJump = GameObject.Find ("btnJump");
		}
		if (uiBtnLeft == null) {
			uiBtnLeft = GameObject.Find ("btnLeft");
		}
		if (uiBtnRight == null) {
			uiBtnRight = GameObject.Find ("btnRight");
		}

		uiBtnAction.GetComponent<UIEventTrigger> ().onClick.Clear ();
		uiBtnJump.GetComponent<UIEventTrigger> ().onClick.Clear ();

		uiBtnLeft.GetComponent<UIEventTrigger> ().onPress.Clear ();
		uiBtnRight.GetComponent<UIEventTrigger> ().onPress.Clear ();
		uiBtnLeft.GetComponent<UIEventTrigger> ().onRelease.Clear ();
		uiBtnRight.GetComponent<UIEventTrigger> ().onRelease.Clear ();

		#if UNITY_EDITOR || UNITY_STANDALONE || UNITY_WEBPLAYER
			uiBtnAction.GetComponent<UIEventTrigger> ().onPress.Add (new EventDelegate (OnPressButtonFire));
		#else
			uiBtnAction.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (OnPressButtonFire));
		#endif

		uiBtnJump.GetComponent<UIEventTrigger> ().onPress.Add (new EventDelegate (OnPressButtonJump));
		uiBtnLeft.GetComponent<UIEventTrigger> ().onPress.Add (new EventDelegate (OnPressButtonLeft));
		uiBtnRight.GetComponent<UIEventTrigger> ().onPress.Add (new EventDelegate (OnPressButtonRight));
		uiBtnLeft.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(OnReleaseButtonLeft));
		uiBtnRight.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(OnReleaseButtonRight));
		
		
		
		uiBtnJump.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(OnReleaseButtonJump));
	}

				
	void Start () {

	}

	void Update()
	{
		updateControls();
		UpdateKeys();
	}

	void updateControls(){
		
	}

	void FixedUpdate()
	{
	}
	
	bool UpdateKeys()
	{
		bool res = false;
		return res;
	}
	
	void UpdateInputs()
	{

	}
    
	
	
	public void	putInputToCenter()
	{ 
	}
	
	
	public void OnPressButtonRight(){
		PlayerControl.instance.move = 1;
	}
	
	public void OnPressButtonLeft()
	{
		PlayerControl.instance.move = -1;
	}
	
	public void OnPressButtonJump(){

		PlayerControl.instance.doJump ();
		buttonJumpedStillPressed = true;
	}
	
	public void OnPressButtonFire(){
		PlayerControl.instance.fire = true;	
	}
	
	public void OnReleaseButtonRight(){
		if(PlayerControl.instance.move > 0){
			PlayerControl.instance.move = 0;
		}
	}
	public void OnReleaseButtonLeft(){
		if(PlayerControl.instance.move < 0){
			PlayerControl.instance.move = 0;
		}
	}
	 
	public void OnReleaseButtonJump(){
		buttonJumpedStillPressed = false;
	}

}
