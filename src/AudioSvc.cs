/*
 * Plays one voice clip at a time through onceSource. PlaySource loads the clip by name through
 * ResSvc.Instance, so ResSvc must be initialized first. Open and Close change only the volume,
 * while StopSource also clears the clip.
 */
using UnityEngine;

/// <summary>
/// 音频服务--单例
/// </summary>
public class AudioSvc : MonoBehaviour {

	public static AudioSvc Instance = null;
	
	public AudioSource onceSource;

	public void InitSvc () 
	{
		Debug.Log ("AudioSvc Init...");
		Instance = this;
	}

	/// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="name"></param>
	public void PlaySource (string name) 
	{
        onceSource.clip = ResSvc.Instance.LoadSourceForName (name);
		onceSource.Play ();
	}

	/// <summary>
    /// 打开声音
    /// </summary>
    public void OpenSource () 
	{
		onceSource.volume = 1f;
	}

	public void CloseSource () 
	{
		onceSource.volume = 0f;
	}

    /// <summary>
    /// 停止播放
    /// </summary>
    public void StopSource () 
	{
		onceSource.Stop ();
		onceSource.clip = null;
	}
}
