/*
 * Drives the car selection menu: on start it spawns menu models of the cars from LevelManager's
 * car list in a row. Swipes then move the camera between them while the focused car grows, spins
 * and steps forward. The current position in the row is index, which the swipe handlers, the
 * camera and the button handlers all share, so the buy and play buttons act on the car in view.
 * Buying spends gems stored in PlayerPrefsPlus and flips the car's persisted lock. Too few gems
 * opens a message canvas that pauses swipes until No or Yes is pressed. Play saves index as the
 * selected car.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

public class CarSelection : MonoBehaviour
{
	// Use this for initialization
    [SerializeField]
    EventSystem eventSysRef;
    [SerializeField]
    Camera mainCamRef;
    [SerializeField]
    Text gemCount;
    [SerializeField]
    Text carName;
    [SerializeField]
    GameObject vehicleObj;
    [SerializeField]
    GameObject canvasMessage;
    [SerializeField]
    GameObject[] carButtons;
    [SerializeField]
    GameObject BackBtn;
    [SerializeField]
    GameObject yesBtn;

    /// <summary>
    /// Spawned car transforms in the same order as carList, so a position here is also an index
    /// into carList.
    /// </summary>
    List<Transform> vehicleList = new List<Transform>();
    /// <summary>
    /// Shared CarBase objects returned by LevelManager; lock changes made through them are written
    /// to PlayerPrefsPlus.
    /// </summary>
    CarBase[] carList;

    /// <summary>
    /// Position of the focused car: it starts from the saved selected car, and the swipe handlers
    /// clamp it to the row bounds.
    /// </summary>
    int index;
    Vector2 firstPressPos;
    Vector2 secondPressPos;
    Vector2 currentSwipe;
    /// <summary>
    /// Set once a swipe has moved the selection, so one drag changes at most one car; cleared when
    /// the touch ends or the mouse is released.
    /// </summary>
    bool bLock;
    /// <summary>
    /// Stays true after the first back request, so repeated presses during the fade do not start
    /// another scene load.
    /// </summary>
    bool bGoBack;
    GoogleAnalyticsV4 googleAnalyticsRef;
    GameObject lastObject;
    /// <summary>
    /// Defaults to SCREEN_MAIN, the first enum member, so swipes are accepted until the message
    /// canvas sets SCREEN_MESSAGE.
    /// </summary>
    EState screenState;

    void Start ()
    {
        googleAnalyticsRef = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
		if (googleAnalyticsRef == null) {
			Debug.Log ("GAv4 is NULL");
		} else {
			googleAnalyticsRef.LogScreen ("Inside Car Selection Scene");
		}
        if (eventSysRef == null)
        {
            Debug.Log("eventSysRef is NULL");
        }
        // Read before the cars are spawned and later used by SetCamPosition as an index into
        // vehicleList and carList, so the saved value must be below the number of spawned cars.
        index = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_CAR.ToString());
        if (vehicleObj == null)
        {
            Debug.Log("Obj is NULL");
        }
        else
        {
            carList = LevelManager.Instance.GetAllCarInfo();
            if (carList == null)
            {
                Debug.Log("Car List is NULL");
            }
            else
            {
                SetAllCars();
            }
        }

        if (canvasMessage == null)
        {
            Debug.Log("Obj is NULL");
        }

        if (carButtons.Length <= 0)
        {
            Debug.Log("Buttons are NULL");
        }

        if(BackBtn==null)
        {
            Debug.Log("Obj is NULL");
        }
        BackBtn.SetActive(true);

        if (yesBtn == null)
        {
            Debug.Log("Obj is NULL");
        }

        if(gemCount ==null)
        {
            Debug.Log("Text is NULL");
        }
        else
        {
            // Shows the stored gem total as text; GemPriceClicked later rewrites it from the
            // integer value after a purchase.
            gemCount.text = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_TOTAL_GEMS.ToString());
        }

        if(carName ==null)
        {
            Debug.Log("Car Name is NULL");
        }

        if(mainCamRef==null)
        {
            Debug.Log("Cam is NULL");
        }
        else
        {
            // Runs after SetAllCars because it indexes vehicleList; this first call also sets the
            // name text and the buy/play buttons for the saved car.
            SetCamPosition(index);
        }
	}

    // To Set All Car Objects
    void SetAllCars()
    {
        // Spawns exactly the first ten entries, so carList needs at least ten; their order here
        // defines each car's index in the row.
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = Instantiate(carList[i].menuCar);
            obj.transform.SetParent(vehicleObj.transform);
            // Cars line up along negative x, 7.5 units apart: car 0 at 0, car 3 at -22.5. A car is
            // framed by moving the camera to its x.
            obj.transform.position = new Vector3(i * -7.5f, 0f, 0f);
            obj.transform.eulerAngles = new Vector3(0f, 25f, 0f);
            vehicleList.Add(obj.transform);
        }
    }

    // To Set Camera Position
    void SetCamPosition(int _index)
    {
         // Moves only the camera's x, over 0.25 seconds, then updates scale, buttons and name for
         // the same index, so all of them reflect one car.
         mainCamRef.transform.DOMoveX(vehicleList[_index].position.x,0.25f);
         SetScale(_index);
         CheckButtons(_index);
         carName.text = carList[_index].carName;
     }

    // To Set Scale of Car Selection Scene Object
    void SetScale(int _index)
    {
        for (int i=0;i<vehicleList.Count;i++)
        {
            if (i == _index)
            {
                // Kills running tweens without completing them; this stops the endless spin from
                // an earlier focus before new tweens start on the same transform.
                vehicleList[i].DOKill(false);
                vehicleList[i].DOScale(1.5f,0.2f).SetEase(Ease.InOutSine);
                // Adds a full turn around the local y axis every 5 seconds and loops forever (-1),
                // so the focused car keeps spinning until a later SetScale kills it.
                vehicleList[i].DORotate(new Vector3(0f, 360f, 0f), 5, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
                vehicleList[i].DOMoveZ(10f, 0.2f).SetEase(Ease.InOutSine);
            }
            else
            {
                vehicleList[i].DOKill(false);
                vehicleList[i].DOScale(1f,0.2f).SetEase(Ease.InOutSine);
                // Other cars settle back to scale 1, the spawn angle of 25 degrees and z 0, which
                // undoes the focused pose.
                vehicleList[i].DORotate(new Vector3(0f, 25f, 0f), 0.3f, RotateMode.Fast);
                vehicleList[i].DOMoveZ(0f, 0.2f).SetEase(Ease.InOutSine);
            }
        }
    }

    // To Check Whether Lock Or Not
    void CheckButtons(int _index)
    {
        // The lock getter reads PlayerPrefsPlus on every call, so the buttons follow the persisted
        // state, including a purchase just made.
        if(carList[_index].IsLocked)
        {
            SetButtons(_index, ECarbutton.BTN_GEM,true);
            SetButtons(_index, ECarbutton.BTN_PLAY, false);
        }
        else
        {
            SetButtons(_index, ECarbutton.BTN_GEM, false);
            SetButtons(_index, ECarbutton.BTN_PLAY, true);
        }
    }

    // To Set Buttons
    void SetButtons(int _index,ECarbutton _btn,bool _val)
    {
        if(_btn == ECarbutton.BTN_GEM)
        {
            // Enum values double as indexes: carButtons[0] is the gem button and carButtons[1] the
            // play button, so the inspector order must match.
            carButtons[(int)_btn].SetActive(_val);
            if(_val)
            {
                // The gem button needs a child named TextCarGemPrice with a Text component; its
                // price is refreshed each time the button is shown.
                Transform price = carButtons[(int)_btn].transform.FindChild("TextCarGemPrice");
                price.GetComponent<Text>().text = carList[_index].priceGem.ToString();
            }
        }
        if (_btn == ECarbutton.BTN_PLAY)
        {
            carButtons[(int)_btn].SetActive(_val);
        }
    }

    // On Play Button Clicked (Startegy1)
    public void PlayClicked()
    {
        // Persists the focused car so this scene reopens on it and later scenes can read the
        // choice.
        PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_SELECTED_CAR.ToString(), index);
        Fader.Instance.FadeAndLoad(EScenes.SCENE_WORLD_SELECTION.GetEnumDescription());
    }

    // On Gem Price Click(Startegy1)
    public void GemPriceClicked()
    {
        int prevGemValue = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
        // Purchase example: with 50 gems and a price of 30, 50 >= 30, so 20 is saved and shown,
        // the car unlocks, and CheckButtons swaps the gem button for play.
        if (prevGemValue >= carList[index].priceGem)
        {
            prevGemValue -= carList[index].priceGem;
            if (prevGemValue < 0)
            {
                prevGemValue = 0;
            }
            PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), prevGemValue);
            gemCount.text = prevGemValue.ToString();

            if (carList[index].IsLocked)
            {
                carList[index].IsLocked = false;
            }
            CheckButtons(index);

            // Google Analytics Event Tracking
            // Car Unlocked  //  Car Name //    Gold //  Nothing
            if (googleAnalyticsRef != null)
            {
                googleAnalyticsRef.LogEvent(new EventHitBuilder().SetEventCategory("Car Unlocked").SetEventAction(carList[index].carName));
            }
        }
        else
        {
            // Switching state stops Update from handling swipes, so index cannot change while the
            // message is open; NoClicked switches it back.
            screenState = EState.SCREEN_MESSAGE;
            canvasMessage.SetActive(true);
        }
    }

    // On Yes Button Clicked (Startegy1)
    public void YesClicked()
    {
        // Closes the message first, plays the click only when sound effects are enabled, then
        // fades into the in-app scene.
        canvasMessage.SetActive(false);

        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        Fader.Instance.FadeAndLoad(EScenes.SCENE_INAPP.GetEnumDescription());
    }

    // On No Button Clicked (Startegy1)
    public void NoClicked()
    {
        screenState = EState.SCREEN_MAIN;
        canvasMessage.SetActive(false);
    }

    void Update()
    {
        // Back Key Event
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, which Unity also reports for the Android back key, takes priority and ends
            // this frame's input handling, so no swipe is processed on the same frame.
            BackClicked();
            return;
        }
        if (screenState == EState.SCREEN_MAIN)
        {
            TouchControls();
        }
    }

    // To Handle Touch Control Swype
    void TouchControls()
    {
        // Only the first touch is read; a swipe is judged from its start position to its position
        // on each Moved frame.
        if (Input.touches.Length > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                firstPressPos = new Vector2(t.position.x, t.position.y);
            }
            else if (t.phase == TouchPhase.Moved)
            {
                if (!bLock)
                {
                    secondPressPos = new Vector2(t.position.x, t.position.y);

                    currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

                    // Normalizing keeps only the direction, so only which axis dominates and the
                    // sign of x matter, not the swipe length.
                    currentSwipe.Normalize();

                    // Compares the raw positions and skips a move that ends at the start point.
                    if (secondPressPos == firstPressPos)
                    {
                        return;
                    }

                    // A mostly vertical drag is ignored and leaves bLock clear, so the same touch
                    // can still become a horizontal swipe.
                    if (Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y))
                    {
                        // Touch example: moving from (100,200) to (40,210) gives (-60,10), a
                        // leftward swipe, which moves to the next car (index + 1); a rightward
                        // swipe moves to the previous one.
                        if (currentSwipe.x < 0)
                        {
                            bLock = true;
                            index++;
                            // Clamped at both ends: at the last car, a further left swipe keeps
                            // the index and just re-applies the same focus.
                            if (index >= vehicleList.Count)
                            {
                                index = vehicleList.Count - 1;
                            }
                            SetCamPosition(index);
                        }
                        else
                        {
                            bLock = true;
                            index--;
                            if (index < 0)
                            {
                                index = 0;
                            }
                            SetCamPosition(index);
                        }
                    }
                }
            }
            else if (t.phase == TouchPhase.Ended)
            {
                // Lifting the finger rearms swipes for the next touch.
                bLock = false;
            }
        }
    }

    // To Handle Mouse Control Test On Windows
    void MouseControls()
    {
        // Mouse Button Press
        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        // Mouse Button Hold
        else if (Input.GetMouseButton(0))
        {
            if (!bLock)
            {
                secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

                currentSwipe.Normalize();

                if (secondPressPos == firstPressPos)
                {
                    return;
                }

                if (Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y))
                {
                    // Mouse variant of the swipe handler: same start, lock and axis test, but the
                    // sign is reversed, so a leftward drag moves to the previous car (index - 1)
                    // and a rightward drag to the next.
                    if (currentSwipe.x < 0)
                    {
                        bLock = true;
                        index--;
                        if (index < 0)
                        {
                            index = 0;
                        }
                        SetCamPosition(index);
                    }
                    else
                    {
                        bLock = true;
                        index++;
                        if (index >= vehicleList.Count)
                        {
                            index = vehicleList.Count - 1;
                        }
                        SetCamPosition(index);
                    }
                }
            }
        }
        // Mouse Button Released
        else if (Input.GetMouseButtonUp(0))
        {
            // Mouse release clears the lock, like the touch Ended phase.
            bLock = false;
        }
    }

    // For Back Button
    public void BackClicked()
    {
        // Also reached from Update through Escape; the flag means only the first call plays the
        // click and starts the fade to the main menu.
        if (!bGoBack)
        {
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
            }

            bGoBack = true;
            Fader.Instance.FadeAndLoad(EScenes.SCENE_MAINMENU.GetEnumDescription());
        }
    }

    /// <summary>
    /// Input mode of the screen: main allows swipes, and message means the not-enough-gems canvas
    /// is open.
    /// </summary>
    enum EState
    {
        SCREEN_MAIN,
        SCREEN_MESSAGE,
    }

    /// <summary>
    /// Values are used as indexes into carButtons.
    /// </summary>
    enum ECarbutton
    {
        BTN_GEM,
        BTN_PLAY,
    }
}
