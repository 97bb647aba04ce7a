/*
 * A serializable countdown that a host component starts with StartTimer and then advances by
 * calling Update_timer once per frame. Update_timer returns true while time remains, and false on
 * the frame it expires and whenever it is stopped. The text shows a localized label with m:ss. The
 * bar's fill and green channel follow the fraction of the starting time left.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

[System.Serializable]
public class Timer_manager
{
    public bool isStartTimer;
    public float time_count;
    /// <summary>
    /// Starting time, used as the base for the bar fraction; only StartTimer sets it.
    /// </summary>
    float time_count_max;

    float _minute, _sec;
    public Image time_line;
    public Text text_timer;
    public Animator anim_timer;
    public string name_anim_time_gone;

    public Animator anim_add_time;
    public Text text_add_time;

    public string st_timer;
    public string key_localize_text_timer;

    /// <summary>
    /// Optional: lets the host supply the bar and text at runtime instead of through the Inspector.
    /// </summary>
    public void Initialize(Image _time_line, Text _text_timer)
    {
        time_line = _time_line;
        text_timer = _text_timer;
    }

    public void StartTimer(bool _isStartTimer, float _time_count)
    {
        // A missing or empty key falls back to the "Time" text.
        if(!string.IsNullOrEmpty(key_localize_text_timer))
        {
            this.st_timer = LanguageManager.Instance.GetTextValue(key_localize_text_timer);
        }
        else
        {
            this.st_timer = LanguageManager.Instance.GetTextValue("Time");
        }
        
        isStartTimer = _isStartTimer;
        time_count = _time_count;
        time_count_max = _time_count;
        if (text_timer)
        {
            // Example: 125.7 seconds gives minute 2 and second 5, shown as "2:05".
            _minute = Mathf.FloorToInt(time_count / 60);
            _sec = (int)(time_count - _minute * 60);
            if (_sec < 10)
            {
                text_timer.text = st_timer + " " + _minute + ":0" + _sec;
            }
            else
            {
                text_timer.text = st_timer + " " + _minute + ":" + _sec;
            }
        }
    }

    public void Add_time(float add_count)
    {
        // The starting time is left unchanged, so after adding time the bar stays full until the
        // count falls below that start value.
        time_count += add_count;
        if (anim_add_time)
        {
            text_add_time.text = "+" + add_count;
            text_add_time.color = Color.green;
            anim_add_time.Play("add");
        }
    }

    public void Remove_time(float remove_count)
    {
        // The count can go negative; the next Update_timer call then ends the timer.
        time_count -= remove_count;
        if (anim_add_time)
        {
            text_add_time.text = "-" + remove_count;
            text_add_time.color = Color.red;
            anim_add_time.Play("add");
        }
    }

    public bool Update_timer()
    {
        if (isStartTimer)
        {
            time_count -= Time.deltaTime;
            // On expiry the count is clamped to 0, the timer stops, "0:00" is shown and the bar is
            // emptied.
            if (time_count <= 0f)
            {
                time_count = 0f;
                isStartTimer = false;
                if (text_timer)
                {
                    text_timer.text = st_timer + " 0:00";
                }
                if (time_line)
                {
                    time_line.fillAmount = 0f;
                    time_line.color = new Color(0.628f, 0, 0, 1f);
                }
                return false;
            }
            else
            {
                if (text_timer)
                {
                    _minute = Mathf.FloorToInt(time_count / 60);
                    _sec = (int)(time_count - _minute * 60);
                    if (_sec < 10)
                    {
                        text_timer.text = st_timer + " " + _minute + ":0" + _sec;
                    }
                    else
                    {
                        text_timer.text = st_timer + " " + _minute + ":" + _sec;
                    }
                }
                if (time_line)
                {
                    time_line.fillAmount = Mathf.InverseLerp(0f, time_count_max, time_count);
                    // Red is fixed while green falls from 0.8 to 0 as time runs out.
                    time_line.color = new Color(0.628f, Mathf.InverseLerp(0f, time_count_max, time_count) * 0.8f, 0, 1f);
                }

                // Under 10 seconds the warning animation starts once and is not restarted while it
                // plays. An empty name turns the warning off.
                if (anim_timer && name_anim_time_gone != string.Empty && time_count < 10f)
                {
                    if (!anim_timer.GetCurrentAnimatorStateInfo(0).IsName(name_anim_time_gone))
                    {
                        anim_timer.Play(name_anim_time_gone);
                    }
                }
                isStartTimer = true;
            }

            return true;
        }

        // A stopped or unstarted timer returns false without changing anything.
        return false;
    }
}
