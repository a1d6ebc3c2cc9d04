/*
 * Plays game audio by configuration id and tracks what is playing so its volume can follow the
 * saved settings. Background music is kept in a dictionary keyed by clip path, and effect and
 * dialog sources are kept in lists. Music never switches at once: UpdateBgm, StopBgm and PlayClip
 * only mark entries In or Out, and update moves each entry's volume toward its goal every frame,
 * then stops and drops it once it reaches Invalid. Clip paths and base volumes come from the audio
 * table. Clips are loaded synchronously under the Audio folder, and new sources become child
 * objects of FTMain.audioParent.
 */
using LORVETRO;
using System.Collections.Generic;
using UnityEngine;
using Stars;
/// <summary>
/// 背景音乐管理器
/// 1. 支持淡入淡出
/// </summary>

namespace LORVETRO
{
    public class AudioSystem : SingletonNewFirst<AudioSystem>, IGameSubSystem
    {
        /// <summary>
        /// Only empties the three collections: sources that are playing are not stopped or
        /// destroyed, but this class no longer rescales or fades them.
        /// </summary>
        public void ClearAudio()
        {
            bgmDic.Clear();
            effectList.Clear();
            dialogList.Clear();
        }

        public void StopAllAudio()
        {
            StopAllBgm();
            StopAllEffect();
        }

        /// <summary>
        /// Destroys the game object of each effect source that still exists, then forgets all
        /// effects; dialog sources are left alone.
        /// </summary>
        void StopAllEffect()
        {
            foreach (AudioInfo info in effectList)
            {
                // Unity's overloaded bool test is false for sources already destroyed, for example
                // by the timed DestroyGo in PlayClip, so they are skipped.
                if (info.source)
                {
                    GameObject.Destroy(info.source.gameObject);
                }
            }
            effectList.Clear();
        }

        public void SilenceAllEffect(bool silence)
        {
            // Silencing scales every tracked effect to 0; unsilencing restores originVolume times
            // the saved effect volume.
            float volumeOffset = silence ? 0.0f : SaveService.SystemSave.volumeEffect;
            UpdateVolum(volumeOffset, effectList);
        }

        //更新已经存在的特效音量
        public void UpdateEffectVolum()
        {
            float volumeOffset = SaveService.SystemSave.volumeEffect;
            UpdateVolum(volumeOffset, effectList);
        }

        public void UpdateDialogVolum()
        {
            float volumeOffset = SaveService.SystemSave.volumeDialog;
            UpdateVolum(volumeOffset, dialogList);
        }

        /// <summary>
        /// Sets each source to its originVolume times the factor, e.g. origin 0.8 with factor 0.5
        /// gives 0.4. The loop runs over a ToArray copy because entries whose source has been
        /// destroyed are removed from the list inside it, and changing a List during foreach over
        /// that same list would throw.
        /// </summary>
        void UpdateVolum(float volumeOffset, List<AudioInfo> list)
        {
            foreach (AudioInfo info in list.ToArray())
            {
                if (info.source)
                {
                    info.source.volume = info.originVolume * volumeOffset;
                }
                else
                {
                    list.Remove(info);
                }
            }
        }

        /// <summary>
        /// 停止所有背景音乐
        /// </summary>
        public void StopAllBgm()
        {
            // Only marks entries Out; the fade to zero, Stop and removal happen later in update.
            // Clearing currentBgmId makes a later UpdateBgm for the same id start the track again
            // instead of taking the already-current path.
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("停止所有bgm");
            foreach (AudioInfo bgmInfo in bgmDic.Values)
            {
                bgmInfo.status = AudioStatus.Out;
                if (bgmInfo.audioId == currentBgmId)
                {
                    currentBgmId = 0;
                }
            }
        }

        public void PauseAllBgm()
        {
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("暂停所有bgm");
            foreach (AudioInfo bgmInfo in bgmDic.Values)
            {
                bgmInfo.source.Pause();
            }
        }

        public void ResumeAllBgm()
        {
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("恢复所有bgm");
            foreach (AudioInfo bgmInfo in bgmDic.Values)
            {
                bgmInfo.source.UnPause();
            }
        }

        /// <summary>
        /// clipName must be the clip path key built by GetClipName, not the id; an unknown name
        /// does nothing.
        /// </summary>
        public void StopBgm(string clipName)
        {
            AudioInfo info = null;
            if (bgmDic.TryGetValue(clipName, out info))
            {
                info.status = AudioStatus.Out;
                if (info.audioId == currentBgmId)
                {
                    currentBgmId = 0;
                }
            }
        }

        /// <summary>
        /// The dictionary is keyed by clip path, so finding an entry by id takes a linear scan;
        /// returns the first match or null.
        /// </summary>
        AudioInfo GetBgm(uint bgmId)
        {
            foreach (AudioInfo info in bgmDic.Values)
            {
                if (info.audioId == bgmId)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the new saved music volume straight onto each source; targetVolume and the fade
        /// rates are left as they were.
        /// </summary>
        public void UpdateBgmVolum()
        {
            float volumeOffset = SaveService.SystemSave.volumeBgm;
            foreach (AudioInfo info in bgmDic.Values)
            {
                info.source.volume = info.originVolume * volumeOffset;
            }
        }

        /// <summary>
        /// Switches music to bgmId with a 1.5 s fade. Worked numbers: table default 0.6 plus offset
        /// 0.1 gives originVolumn 0.7; with saved music volume 0.5 the target is 0.35, and the
        /// fade-in rate is 0.35 / 1.5 ≈ 0.233 per second.
        /// </summary>
        public void UpdateBgm(uint bgmId, float volumeOffset = 0f)
        {
            SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("加载bgm");
            float timeRateEffect = 1.5f;
            float originVolumn = GetDefaultVolumn(bgmId) + volumeOffset;

            AudioInfo bgmInfo = GetBgm(bgmId);
            // The requested track is already current, so no source is reloaded: its volumes are
            // refreshed and it fades toward the new target from wherever it is now.
            if (currentBgmId == bgmId)
            {
                if (bgmInfo != null)
                {
                    float systemVolume = SaveService.SystemSave.volumeBgm;
                    float targetVolume = originVolumn * systemVolume;
                    bgmInfo.originVolume = originVolumn;
                    bgmInfo.targetVolume = targetVolume;
                    bgmInfo.status = AudioStatus.In;
                    bgmInfo.rateIn = targetVolume / timeRateEffect;
                }
                return;
            }

            bool delayPlay = false;
            // Any tracked music is faded out first, and the new track's start is delayed so that
            // it overlaps the end of that fade-out.
            if (bgmDic.Count > 0)
            {
                delayPlay = true;
                StopAllBgm();
            }
                

            // An entry for this id that is still tracked, such as one fading out after an earlier
            // switch, is turned back to In and rises from its present volume. Its stored target
            // and rates are kept, and no second source is created.
            if (bgmInfo != null)
            {
                bgmInfo.status = AudioStatus.In;
            }
            else
            {
                PlayBgm(bgmId, originVolumn, timeRateEffect, delayPlay);
            }
           
        }

        /// <summary>
        /// Reuses a child object named after the id under the bgm node if one exists; otherwise it
        /// loads the clip and creates a looping source there. Returns with nothing played if the
        /// audio root is missing or loading fails.
        /// </summary>
        void PlayBgm(uint audioId, float originVolume, float timeRateIn, bool delayPlay)
        {
            Transform root = FTMain.audioParent;
            if (root == null)
                return;
            string clipName = GetClipName(audioId);
            AudioSource bgmSource = null;
            var bgmRoot = FTHelper.FindChildNode(root.gameObject, "bgm");
            Transform bgm = FTHelper.FindChildNode(bgmRoot.gameObject, audioId.ToString());
            if (bgm != null)
            {
                bgmSource = bgm.GetComponent<AudioSource>();
            }
            else
            {
                AssetBundleInfo abi = ResourceMgr.LoadSync(AudioPath + clipName);
                if (abi == null || abi.mainObject == null)
                {
                    return;
                }

                AudioClip newClip = abi.mainObject as AudioClip;

                GameObject go = new GameObject(audioId.ToString());
                go.transform.SetParent(bgmRoot);
                go.transform.localPosition = Vector3.zero;
                bgmSource = go.AddComponent<AudioSource>();
                bgmSource.clip = newClip;
                bgmSource.loop = true;
            }

            SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("播放Bgm：" + clipName, UnityEngine.LogType.Log);
            // Starts silent; update raises it to targetVolume at rateIn.
            bgmSource.volume = 0.0f;

            float systemVolume = SaveService.SystemSave.volumeBgm;
            float targetVolume = originVolume * systemVolume;

            AudioInfo audio = new AudioInfo(audioId, bgmSource);
            audio.originVolume = originVolume;
            audio.targetVolume = targetVolume;
            audio.status = AudioStatus.Normal;
            audio.rateIn = targetVolume / timeRateIn;
            // Fade-out uses the same rate as fade-in, so going from target to silence also takes
            // timeRateIn seconds.
            audio.rateOut = audio.rateIn;
            if (!bgmDic.ContainsKey(clipName))
            {
                bgmDic.Add(clipName, audio);
            }
            currentBgmId = audioId;

            if (delayPlay)
            {
                // Waits half the fade time, 0.75 s when UpdateBgm passes 1.5 s, while the old
                // music fades out. The status check skips playing if the entry was marked Out or
                // otherwise changed during the wait.
                SingletonMonoBehaviour<TimerService>.Instance.RunDeday(timeRateIn * 0.5f, () =>
                {
                    if (audio.status == AudioStatus.Normal)
                    {
                        audio.status = AudioStatus.In;
                        bgmSource.Play();
                    }
                });
            }
            else
            {
                audio.status = AudioStatus.In;
                bgmSource.Play();
            }
        }

        /// <summary>
        /// AudioPath prefixes every resource load in this class. bgmDic is keyed by clip path, and
        /// currentBgmId is 0 when no track is current.
        /// </summary>
        string AudioPath = "Audio\\";
        Dictionary<string, AudioInfo> bgmDic = new Dictionary<string, AudioInfo>();
        List<AudioInfo> effectList = new List<AudioInfo>();
        List<AudioInfo> dialogList = new List<AudioInfo>();
        uint currentBgmId = 0;

        //得到指定配置id的声音参考音量
        public float GetDefaultVolumn(uint audioId)
        {
            // Debug.Assert only logs in Unity, so a missing table row still reaches the -1 return.
            AudioTable audioTable = TableService.GetAudioTable(audioId);
            Debug.Assert(audioTable != null);
            if (audioTable != null)
            {
                return audioTable.defaultVolume;
            }
            return -1.0f;
        }

        //得到指定id声音对应的文件名称
        public string GetClipName(uint audioId)
        {
            AudioTable audioTable = TableService.GetAudioTable(audioId);
            Debug.Assert(audioTable != null);
            if (audioTable != null)
            {
                // Builds pathPrefix, a backslash, name, a dot and fileType, e.g. prefix Bgm, name
                // Town and type ogg give Bgm\Town.ogg. The path is relative to AudioPath.
                return audioTable.pathPrefix + "\\" + audioTable.name + "." + audioTable.fileType;
            }
            return null;
        }

        public float GetClipTime(string clipName)
        {
            // Loads the clip synchronously just to read its length in seconds; returns -1 when the
            // bundle or its main object is missing.
            AssetBundleInfo abi = ResourceMgr.LoadSync(AudioPath + clipName);
            if (abi != null && abi.mainObject != null)
            {
                AudioClip clip = abi.mainObject as AudioClip;
                return clip.length;
            }
            return -1.0f;
        }

        /// <summary>
        /// Volume is additive here: table default plus volumeOffset. By default the sound loops as
        /// 环境音.
        /// </summary>
        public AudioSource PlayClipByVolumeOffset(uint audioId, float volumeOffset, bool loop = true, EAudioType audioType = EAudioType.环境音, float duration = 0.0f)
        {
            AudioTable audioTable = TableService.GetAudioTable(audioId);
            Debug.Assert(audioTable != null);
            if (audioTable != null)
            {
                string clipName = audioTable.pathPrefix + "\\" + audioTable.name + "." + audioTable.fileType;
                float volume = audioTable.defaultVolume + volumeOffset;
                return PlayClip(audioId, clipName, volume, loop, audioType, duration);
            }
            return null;
        }

        float chooseAudioPlayTime;
        /// <summary>
        /// Volume is multiplicative here, e.g. default 0.8 with volumePercent 0.5 gives 0.4; by
        /// default the sound plays once as 音效.
        /// </summary>
        public AudioSource PlayClipByVolumePercent(uint audioId, float volumePercent = 1f, bool loop = false, EAudioType audioType = EAudioType.音效, float duration = 0.0f)
        {
            if (audioId == 310)
            {
                //复杂物件选中音效r
                if (Time.realtimeSinceStartup - chooseAudioPlayTime < 0.1f)
                    return null;
                // For this one id, a call within 0.1 s of the last accepted one returns null. Real
                // time since startup is used, so Time.timeScale does not affect the window.
                chooseAudioPlayTime = Time.realtimeSinceStartup;
            }

            AudioTable audioTable = TableService.GetAudioTable(audioId);
            Debug.Assert(audioTable != null);
            if (audioTable != null)
            {
                string clipName = audioTable.pathPrefix + "\\" + audioTable.name + "." + audioTable.fileType;
                float volume = audioTable.defaultVolume * volumePercent;
                return PlayClip(audioId, clipName, volume, loop, audioType, duration);
            }
            return null;
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="audioId">声音配置id</param>
        /// <param name="clipName">声音资源名</param>
        /// <param name="volume">初始音量</param>
        /// <param name="loop">循环播放？</param>
        /// <param name="audioType">声音类型</param>
        /// <param name="duration">播放时长，0表示完整播放一遍</param>
        public AudioSource PlayClip(uint audioId, string clipName, float volume, bool loop, EAudioType audioType, float duration = 0.0f)
        {
            // 配音 clips play only when SaveService.IsChinese; otherwise the method returns null
            // before loading anything.
            if (audioType == EAudioType.配音)
            {
                if (!SaveService.IsChinese)
                {
                    return null;
                }         
            }
            AssetBundleInfo abi = ResourceMgr.LoadSync(AudioPath + clipName);
            if (abi != null)
            {
                SingletonMonoBehaviour<LogOutService>.Instance.LogDebug("播放音频：" + clipName);
                if (abi.mainObject == null)
                {
                    return null;
                }

                AudioInfo info = null;
                AudioSource source = null;
                AudioClip newClip = null;
                GameObject go = null;
                string name = clipName;
                Transform root = FTMain.audioParent;
                Transform parent = root;
                // For 背景音, an entry already tracked under this clip path reuses its source.
                // Otherwise the new object is named after the id under the bgm node, so PlayBgm
                // can find it again later.
                if (audioType == EAudioType.背景音)
                {
                    if (bgmDic.ContainsKey(clipName))
                    {
                        info = bgmDic[clipName];
                        source = info.source;
                    }
                    else
                    {
                        name = audioId.ToString();
                        parent = FTHelper.FindChildNode(root.gameObject, "bgm");
                    }
                }

                // Only a reused 背景音 source skips this block, so for 音效 and 配音 go and newClip are
                // always set here.
                if (source == null)
                {
                    newClip = abi.mainObject as AudioClip;
                    go = new GameObject(name);
                    if (parent != null)
                    {
                        go.transform.SetParent(parent);
                        go.transform.localPosition = Vector3.zero;
                    }
                    
                    source = go.AddComponent<AudioSource>();
                    source.clip = newClip;
                    source.volume = volume;
                    source.loop = loop;
                }

                SystemSave saveService = SaveService.SystemSave;
                float targetVolume = volume;
                if (audioType == EAudioType.背景音)
                {
                    // Music starts silent and is marked In so that update raises it toward
                    // targetVolume.
                    source.volume = 0.0f;
                    if (info == null)
                    {
                        info = new AudioInfo(audioId, source);
                        bgmDic.Add(clipName, info);
                    }

                    targetVolume = volume * saveService.volumeBgm;
                    info.originVolume = volume;
                    info.targetVolume = targetVolume;
                    info.status = AudioStatus.In;
                }
                else if (audioType == EAudioType.音效)
                {
                    targetVolume = volume * saveService.volumeEffect;
                    source.volume = targetVolume;
                    // duration > 0 forces looping and destroys the object after duration seconds,
                    // e.g. 3 s on a 1 s clip gives three plays. duration 0 destroys it after one
                    // clip length, and a negative duration schedules no destruction.
                    if (duration > 0f)
                    {
                        source.loop = true;
                        SingletonMonoBehaviour<TimerService>.Instance.DestroyGo(go, duration);
                    }
                    else if (duration == 0.0f)
                    {
                        SingletonMonoBehaviour<TimerService>.Instance.DestroyGo(go, newClip.length);
                    }

                    info = new AudioInfo(audioId, source);
                    info.originVolume = volume;
                    effectList.Add(info);
                }
                else if (audioType == EAudioType.配音)
                {
                    targetVolume = volume * saveService.volumeDialog;
                    source.volume = targetVolume;
                    go.AddComponent<DestroyAudio>();
                    // Lifetime is the clip length times the saved playSpeed. The DestroyAudio
                    // component marks the dialog as alive for CheckAuidoDestroy.
                    GameObject.Destroy(go, newClip.length * saveService.playSpeed);

                    info = new AudioInfo(audioId, source);
                    info.originVolume = volume;
                    dialogList.Add(info);
                }

                source.Play();
                return source;
            }

            return null;
        }

        /// <summary>
        /// True when no active object under the audio root carries DestroyAudio, or when there is
        /// no audio root.
        /// </summary>
        public bool CheckAuidoDestroy()
        {
            Transform root = FTMain.audioParent;
            if (root != null)
            {
                if (root.GetComponentsInChildren<DestroyAudio>().Length == 0)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Steps each music fade once per frame. With rateIn 0.233 and deltaTime 0.016 the volume
        /// rises about 0.0037 per frame. Keys to drop are collected first, because removing from a
        /// Dictionary while enumerating it throws.
        /// </summary>
        public void update(float deltaTime)
        {
            List<string> removeList = new List<string>();
            foreach (KeyValuePair<string, AudioInfo> item in bgmDic)
            {
                AudioInfo info = item.Value;
                AudioSource source = info.source;
                if (info.status == AudioStatus.In)
                {
                    float currentVolume = source.volume + deltaTime * info.rateIn;
                    // The volume is clamped at the target, and the entry settles to Normal when it
                    // arrives.
                    if (currentVolume < info.targetVolume)
                    {
                        source.volume = currentVolume;
                    }
                    else
                    {
                        source.volume = info.targetVolume;
                        info.status = AudioStatus.Normal;
                    }
                }
                else if (info.status == AudioStatus.Out)
                {
                    // Fade-out clamps at 0 and then marks the entry Invalid.
                    float currentVolume = source.volume - deltaTime * info.rateOut;
                    if (currentVolume > 0.0f)
                    {
                        source.volume = currentVolume;
                    }
                    else
                    {
                        source.volume = 0.0f;
                        info.status = AudioStatus.Invalid;
                    }
                }

                // Invalid entries are stopped and forgotten, but their game object stays under the
                // bgm node, so PlayBgm can reuse it by id.
                if (info.status == AudioStatus.Invalid)
                {
                    source.Stop();
                    removeList.Add(item.Key);
                }
            }

            if (removeList.Count > 0)
            {
                foreach (string ele in removeList)
                {
                    bgmDic.Remove(ele);
                }
            }
        }

        public void init()
        {

        }

        public void fixUpdate(float deltaTime) { }
        public void lateUpdate(float deltaTime) { }
        public void regEvent() { }
        public void removeEvent() { }
        public void resetWhenBackToLogin()
        {

        }
        public void shutdown()
        {

        }
        public void onPause()
        {

        }
        public void onResume()
        {

        }
    }
}
