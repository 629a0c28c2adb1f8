/*
 * Runs one round of the game on the single Gameplay component, which it exposes through the static
 * Instance. Start enters the init state, and each frame Update hands control to the state manager.
 * Play, Pause, Resume, NextLayer, Win, Lose and Revive only switch between the state objects held
 * in fields, logging analytics events where a level ends or continues. UpdatePlay spins the
 * current layer and turns the first touch into Gun.Fire and Gun.Release. Init builds the gun,
 * level, score labels and background in that order.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brasanix
{
    public class Gameplay : MonoBehaviour
    {
        [SerializeField] private Gun gun;
        public Gun Gun => gun;

        [SerializeField] private Camera camera;
        public Camera Camera => camera;

        [SerializeField] private Text scoreLabel;
        [SerializeField] private Text scoreLabelShadow;

        [SerializeField] private GradientBackground gradientBackground;

        [SerializeField] private ParticleSystem fallFx;

        [SerializeField] private LevelProgressUI levelProgressUI;
        public LevelProgressUI LevelProgressUI => levelProgressUI;

        [SerializeField] public GameObject winEffect;


        /// <summary>
        /// Each state is created once and the same instance is reused on every switch.
        /// </summary>
        GameStateManager stateManager = new GameStateManager();
        InitState initState = new InitState();
        PlayState playState = new PlayState();
        PauseState pauseState = new PauseState();
        WinState winState = new WinState();
        LoseState loseState = new LoseState();
        NextLayerState nextLayerState = new NextLayerState();

        public Level Level { get; private set; }
        /// <summary>
        /// Chosen at random in ChangeBackground and read by Donut to colour each new layer.
        /// </summary>
        public int ColorPatternIndex { get; set; }
        public int ColorIndex { get; set; }


        public void Play()
        {
            stateManager.ChangeState(playState);
        }

        public void Pause()
        {
            stateManager.ChangeState(pauseState);
        }

        public void Resume()
        {
            stateManager.ChangeState(playState);
        }

        public void NextLayer()
        {
            stateManager.ChangeState(nextLayerState);
        }

        public void Win()
        {
            Singleton<Analytics>.Instance.LogEvent($"level_{Singleton<Profile>.Instance.Level}_complete");
            stateManager.ChangeState(winState);
        }

        public void Lose()
        {
            //Update Analytics
            Singleton<Analytics>.Instance.LogEvent($"level_{Singleton<Profile>.Instance.Level}_failed");
            Singleton<Analytics>.Instance.LogEvent($"tower_{Singleton<Profile>.Instance.Level}_{Level.SubLevelIndex}_failed");
            Singleton<Analytics>.Instance.LogEvent($"layer_{Singleton<Profile>.Instance.Level}_{Level.SubLevelIndex}_{Level.CurrentSubLevel.LayerIndex}_failed"); 

            stateManager.ChangeState(loseState);

            Singleton<Profile>.Instance.UpdateHighscore(); //Update highscore before reset score
            // Runs before the score is reset, like the highscore update, so it still sees the
            // score reached this round.
            Singleton<Profile>.Instance.UpdateCoinAmount();
            Singleton<Profile>.Instance.Score = 0;
            
        }

        public void ShowScore()
        {
            levelProgressUI.gameObject.SetActive(true);
            scoreLabelShadow.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the shadow label's object is toggled, never scoreLabel's own; passing false keeps
        /// the level progress bar on screen, as Init does.
        /// </summary>
        public void HideScore(bool hideLevelProgress = true)
        {
            if (hideLevelProgress)
            {
                levelProgressUI.gameObject.SetActive(false);
            }
            scoreLabelShadow.gameObject.SetActive(false);
        }

        /// <summary>
        /// A gravity modifier of 1 makes the fall particles drop; 0 leaves them hanging in place.
        /// </summary>
        public void PlayFallFx()
        {
            var main = fallFx.main;
            main.gravityModifier = 1;
        }

        public void StopFallFx()
        {
            var main = fallFx.main;
            main.gravityModifier = 0;
        }


        /// <summary>
        /// Camera's local position as recorded by Init, before any state moves the camera.
        /// </summary>
        public Vector3 OriginalCameraPosition { get; private set; }
        public void Init()
        {
            // The gun is set up before the level, and the camera position is read before the level
            // is built.
            Gun.Init();
            OriginalCameraPosition = camera.transform.localPosition;

            Level = Singleton<AssetManager>.Instance.NewLevel();
            Level.transform.SetParent(transform);
            Level.Init();

            UpdateScore();
            HideScore(false);
            ChangeBackground();
        }

        public void ChangeBackground()
        {
            // Gradient
            ColorPatternIndex = UnityEngine.Random.Range(0, Singleton<AssetManager>.Instance.GetColorData.colorPatterns.Length);
            // The integer Range excludes its upper bound, so ColorIndex is 0 to 3 and
            // ColorPatternIndex is a valid index into colorPatterns.
            ColorIndex = UnityEngine.Random.Range(0, 4);

            gradientBackground.gameObject.SetActive(true);
            gradientBackground.FadeTo(Singleton<AssetManager>.Instance.GetColorData.colorPatterns[ColorPatternIndex].gradient);
        }

        public void UpdateScore()
        {
            scoreLabel.text = Singleton<Profile>.Instance.Score.ToString();
            scoreLabelShadow.text = scoreLabel.text;
        }

        public void Revive()
        {
            Singleton<Analytics>.Instance.LogEvent($"level_{Singleton<Profile>.Instance.Level}_continue");
            Play();
        }

        private void Start()
        {
            stateManager.ChangeState(initState);
        }

        public static Gameplay Instance { get; private set; }
        /// <summary>
        /// Static access for other components; when more than one Gameplay wakes, the last one
        /// wins.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            // Clears the static reference so nothing reaches a destroyed component through
            // Instance.
            Instance = null;
        }


        private void Update()
        {
            stateManager.Update();
        }


        /// <summary>
        /// True from a touch that fired the gun until that touch ends or ReleaseTouch is called.
        /// </summary>
        public bool Touched { get; private set; }
        public void UpdatePlay()
        {
            UpdateSpin();
            UpdateInput();
        }

        public void UpdateWin()
        {

        }

        private void UpdateSpin()
        {
            Level.CurrentSubLevel.CurrentLayer.Rotate();
        }

        public void ReleaseTouch()
        {
            Touched = false;
            Gun.Release();
        }

        /// <summary>
        /// Looks only at the first touch, and ignores it when it begins over a UI element.
        /// </summary>
        private bool CheckTouchDown()
        {
            return Input.touches.Length > 0
                && Input.touches[0].phase == TouchPhase.Began
                && !EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId);
        }

        /// <summary>
        /// There is no UI check here, so lifting the finger over a UI element still releases the
        /// gun.
        /// </summary>
        private bool CheckTouchUp()
        {
            return Input.touches.Length > 0
                && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled);
        }

        private void UpdateInput()
        {
            if (CheckTouchDown())
            {
                // A touch that begins on a finished layer changes nothing: Touched stays false and
                // the gun does not fire.
                if (!Level.CurrentSubLevel.CurrentLayer.Finished)
                {
                    Touched = true;

                    ShowScore();

                    Gun.Fire();
                }
            }
            else if (CheckTouchUp())
            {
                Touched = false;

                Gun.Release();
            }
        }
    }
}
