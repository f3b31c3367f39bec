/*
 * Binds three volume sliders to SoundManager volumes and saves each change to PlayerPrefs. The SE
 * slider works on double the stored value, and moving it plays a preview sound rate-limited by a
 * frame counter.
 */
using UnityEngine;
using NorveRio;

public class SoundSlideBar : NHGameObject {

    public UISlider BGMSlider;

    public UISlider SESlider;

    public UISlider VoiceSlider;

    /// <summary>
    /// Counts the frames left before another SE preview may play; Update lowers it by one each
    /// frame.
    /// </summary>
    private float sound_frame = 1.0f;

    public void Init()
    {
        // The values are set before the handlers are added, so these assignments save nothing.
        BGMSlider.value = SoundManager.Instance.volume.BGM;
        // The SE slider shows twice the stored volume, e.g. a stored 0.25 shows as 0.5;
        // ChanegeSEVol halves it back.
        SESlider.value = SoundManager.Instance.volume.SE * 2.0f;
        VoiceSlider.value = SoundManager.Instance.volume.Voice;

        // BGMのスライダー
        EventDelegate.Add(BGMSlider.onChange,new EventDelegate.Callback(ChanegeBGMVol));

        // SEのスライダー
        EventDelegate.Add(SESlider.onChange,ChanegeSEVol);

        // VOICEのスライダー
        EventDelegate.Add(VoiceSlider.onChange,ChanegeVoiceVol);
    }

    void Update () {

        if(sound_frame > 0.0f){
            sound_frame--;
        }
	}

    /// <summary>
    /// BGMのスライダーを動かした時
    /// </summary>
    void ChanegeBGMVol()
    {
        float val = BGMSlider.value;

        // サウンドマネージャに送る
        SoundManager.Instance.volume.SetVolBGM(val);

        // PlayerPrefsに保存
        PlayerPrefsUtil.SaveFloat(Define.PREFS_KEY_VOL_BGM, val);
    }

    /// <summary>
    /// SEのスライダーを動かした時
    /// </summary>
    void ChanegeSEVol()
    {
        float val = SESlider.value / 2.0f;

        SoundManager.Instance.volume.SetVolSE(val);

        PlayerPrefsUtil.SaveFloat(Define.PREFS_KEY_VOL_SE, val);
        // After a preview the counter is set to 10, so dragging plays at most one preview every
        // ten frames.
        if(sound_frame <= 0.0f)
        {
            SoundManager.Instance.PlaySE(SoundDefine.SE_LOGIN_STAMP);
            sound_frame = 10.0f;
        }
    }

    /// <summary>
    /// VOICEのスライダーを動かした時
    /// </summary>
    void ChanegeVoiceVol()
    {
        float val = VoiceSlider.value;

        SoundManager.Instance.volume.SetVolVoice(val);

        // PlayerPrefsに保存
        PlayerPrefsUtil.SaveFloat(Define.PREFS_KEY_VOL_VOICE, val);
    }
}
