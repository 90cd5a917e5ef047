using UnityEngine;

/// <summary>
/// Runs the level's tutorial (StageControl.tutorialIndex): its guide step by step, and the fixed colour order of new pieces while it lasts.
/// </summary>
public class TutorialControl : MonoBehaviour
{
	public static TutorialControl instance { get; private set; }

	private static Stage _stage;

	private int[] _manualCount = new int[ Stage.MAX_BASE_WIDTH ];

	private Tutorial_0_Control _guide;

	public int tutorialStep { get; set; }

	/// <summary>
	/// Set when the tutorial may go on (a turn started or ended, the guide was touched).
	/// </summary>
	public bool tutorialCheck { get; set; }

	public bool makeJewelManual {
		get { return _stage != null && _stage.controls.tutorialIndex > -1; }
	}

	public static void NewStage( Stage stage ) {
		_stage = stage;
		instance = stage.GetComponent<TutorialControl>();
		if( instance ) {
			instance._manualCount = new int[ Stage.MAX_BASE_WIDTH ];
		}
	}

	/// <summary>
	/// Column x deals the colours in turn, starting from its own index.
	/// </summary>
	public Category GetManualCategory( int x ) {
		int column = Mathf.Clamp( x, 0, Stage.MAX_BASE_WIDTH - 1 );
		return (Category)( ( column + _manualCount[ column ]++ ) % _stage.controls.maxCategory );
	}

	public void GameTutorialEnd() {
		_stage.controls.tutorialIndex = -1;
		tutorialStep = 0;
		tutorialCheck = false;

		if( GameUIControl.instance ) {
			GameUIControl.instance.TutorialTransOff();
		}
		if( Tutorial_Root.instance ) {
			foreach( Tutorial_0_Control guide in Tutorial_Root.instance.anchor.GetComponentsInChildren<Tutorial_0_Control>() ) {
				guide.DestroyHidePopup();
			}
		}
	}

	void Update() {
		if( tutorialCheck && makeJewelManual ) {
			tutorialCheck = false;
			++tutorialStep;
			NextStep();
		}
	}

	/// <summary>
	/// The guide points at a swap as the level begins (step 1), hides while the move plays (2), tells
	/// the goal once the board settles (3) and ends the tutorial at the next touch (4).
	/// </summary>
	void NextStep() {
		switch( tutorialStep ) {
		case 1:
			_guide = ( (GameObject)Instantiate( Resources.Load( "Prefabs/Tutorial/Tutorial_" + _stage.controls.tutorialIndex ) ) ).GetComponent<Tutorial_0_Control>();
			_guide.transform.parent = Tutorial_Root.instance.anchor;
			_guide.InitTutorialControl();
			ShowGuide( false );
			_guide.PlayFingerAnim( FingerAnimState.Holding );
			GameUIControl.instance.TutorialTransOn();
			_stage.Hint();
			break;
		case 2:
			_guide.HideTutorial();
			break;
		case 3:
			ShowGuide( true );
			break;
		default:
			GameTutorialEnd();
			break;
		}
	}

	void ShowGuide( bool touch ) {
		_guide._tutorialDesc.text = Localization.Get( "tutorial_" + _stage.controls.tutorialIndex + "_" + tutorialStep );
		_guide.tutorialTouch = touch;
		_guide.ShowTutorial();
	}

	void OnDestroy() {
		if( instance == this ) {
			instance = null;
		}
		_stage = null;
	}
}
