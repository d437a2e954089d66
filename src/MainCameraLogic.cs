/*
 * Sets up the main camera and global audio at startup and, when enabled, lowers rendering quality
 * after measuring frame times. Start registers this object and the AudioManager with GameGlobal,
 * hands the audio sources and clips to the manager, scales the orthographic size once for the
 * screen shape, then starts the background music. Update samples 60-frame windows and stops for
 * good once it has reduced anti-aliasing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCameraLogic : MonoBehaviour
{

    /// <summary>
    /// Height-to-width ratio of a 16:9 portrait screen, about 1.778.
    /// </summary>
    private const float SCREEN_RATE_BASE = 16.0f / 9.0f;

    public Camera mMainCamera;

    public AudioSource mMusicAudioSource;
    public AudioSource[] mSoundAudioSources;

    public AudioClip[] mAudioClips;

    private float mBaseOrthographicSize;

    private int mFrameCount;
    private int mFrameLow;
    private int mFrameHigh;
    /// <summary>
    /// Becomes true after any downgrade, which ends sampling for the rest of the run.
    /// </summary>
    private bool mQualitySetted;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        QualitySettings.antiAliasing = 4;
        mQualitySetted = false;
    }

    // Use this for initialization
    void Start()
    {
        GameGlobal.SetMainCameraLogic(this);

        AudioManager lAudioManager = AudioManager.GetInstance();
        GameGlobal.SetAudioManager(lAudioManager);
        lAudioManager.InitAudioSources(mMusicAudioSource, mSoundAudioSources, mAudioClips);

        mBaseOrthographicSize = mMainCamera.orthographicSize;
        RefreshOrthographicSize();

        GameGlobal.PlayMusicBgm();
    }

    private void RefreshOrthographicSize()
    {
        float lScreenRate = (float)Screen.height / Screen.width;

        if (lScreenRate > SCREEN_RATE_BASE)
        {
            // Scaling by rate/base keeps the visible width of a 16:9 screen: at 1080x2340 the rate
            // is 2.167, so the size grows by a factor of 1.219. Wider screens keep the size set in
            // the scene.
            mMainCamera.orthographicSize = mBaseOrthographicSize * lScreenRate / SCREEN_RATE_BASE;
        }
        else
        {
            mMainCamera.orthographicSize = mBaseOrthographicSize;
        }
    }

    void Update()
    {
        if (GameConst.GAME_QUALITY_SETTING_ENABLE)
        {
            UpdateQuality(Time.deltaTime);
        }
    }

    private void UpdateQuality( float dt)
    {
        if (mQualitySetted)
            return;

        mFrameCount++;
        // Frames shorter than 0.02 s (above 50 fps) count as fast, the rest as slow.
        if (dt < 0.02f)
        {
            mFrameHigh++;
        }
        else
        {
            mFrameLow++;
        }

        if (mFrameCount >= 60)
        {
            int antiAliasing = QualitySettings.antiAliasing;
            int currentAliasing = 4;
            int quality = QualitySettings.GetQualityLevel();
            int currentQuality = quality;
            float lowFrameRate = (float)mFrameLow / mFrameCount;

            // Example: 18 slow frames out of 60 give 0.3, so anti-aliasing becomes 2 and the
            // quality level 1; below 0.2 anti-aliasing stays at 4 and the quality level is
            // unchanged.
            if (lowFrameRate < 0.2)
            {
                currentAliasing = 4;
            }
            else if (lowFrameRate < 0.5)
            {
                currentAliasing = 2;
                currentQuality = 1;
            }
            else
            {
                currentAliasing = 0;
                currentQuality = 1;

            }
            // A fast window leaves the flag clear, so the counters reset and another 60 frames are
            // measured.
            if (currentAliasing < 4)
            {
                mQualitySetted = true;
            }
            if (currentAliasing != antiAliasing)
            {
                QualitySettings.antiAliasing = currentAliasing;
            }
            if (currentQuality != quality)
            {
                QualitySettings.SetQualityLevel(currentQuality);
            }
            mFrameCount = 0;
            mFrameLow = 0;
            mFrameHigh = 0;
        }
    }

    public void SetBgColor(Color c)
    {
        mMainCamera.backgroundColor = c;
    }
}
