/*
 * Plays a scripted dialogue, one line per ShowTalk call. The coroutine puts the panel on the left
 * or right by the speaker's side, then reveals the text one character every 0.1 seconds. It
 * handles inline markers for line breaks, a large-text section and a yellow span. The skip button
 * sets a flag that drops the remaining waits. When a line ends, now_step advances, the skip button
 * hides and TalkEnd fires. now_step must stay below the 17 entries of talkList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NorveRio;
using System;

public class TutorialTalkEntity : NHGameObject
{
    public UILabel nameLabel;
    public UILabel talkLabel;
    public UILabel bigLabel;
    public UIButton skipButton;
    int now_step;
    bool isSkip;

    public class Talk
    {
        public int step;
        public string name;
        public string talk;
        public int direction;

        public Talk(int step, string name, string talk, int direction)
        {
            this.step = step;
            this.name = name;
            this.talk = talk;
            this.direction = direction;
        }
    }

    /// <summary>
    /// direction 1 places the panel at rightX and 0 at leftX. Names and texts are localized once,
    /// when the component is created.
    /// </summary>
    List<Talk> talkList = new List<Talk>()
    {
        new Talk(1, Localization.Get("TALK_NAME_SOLDIER_A"), Localization.Get("TALK_TEXT_01"), 1),
        new Talk(2, Localization.Get("TALK_NAME_SOLDIER_B"), Localization.Get("TALK_TEXT_02"), 0),
        new Talk(3, Localization.Get("TALK_NAME_LUCIAS"), Localization.Get("TALK_TEXT_03"), 0),
        new Talk(4, Localization.Get("TALK_NAME_UNKNOWN"), Localization.Get("TALK_TEXT_04"), 1),
        new Talk(5, Localization.Get("TALK_NAME_LUCIAS"), Localization.Get("TALK_TEXT_05"), 0),
        new Talk(6, Localization.Get("TALK_NAME_UNKNOWN"), Localization.Get("TALK_TEXT_06"), 1),
        new Talk(7, Localization.Get("TALK_NAME_LUCIAS"), Localization.Get("TALK_TEXT_07"), 0),
        new Talk(8, Localization.Get("TALK_NAME_LUCIAS"), Localization.Get("TALK_TEXT_08"), 0),
        new Talk(9, Localization.Get("TALK_NAME_SOLDIER_C"), Localization.Get("TALK_TEXT_09"), 1),
        new Talk(10, Localization.Get("TALK_NAME_LUCIAS"), Localization.Get("TALK_TEXT_10"), 0),
        new Talk(11, Localization.Get("TALK_NAME_LUCIAS"), Localization.Get("TALK_TEXT_11"), 0),
        new Talk(12, Localization.Get("TALK_NAME_UNKNOWN"), Localization.Get("TALK_TEXT_12"), 1),
        new Talk(13, Localization.Get("TALK_NAME_UNKNOWN"), Localization.Get("TALK_TEXT_13"), 1),


        new Talk(14, Localization.Get("TALK_NAME_LILY"), Localization.Get("TALK_TEXT_14"), 1),
        new Talk(15, Localization.Get("TALK_NAME_LILY"), Localization.Get("TALK_TEXT_15"), 1),
        new Talk(16, Localization.Get("TALK_NAME_LILY"), Localization.Get("TALK_TEXT_16"), 1),
        new Talk(17, Localization.Get("TALK_NAME_LILY"), Localization.Get("TALK_TEXT_17"), 1)
    };

    private float leftX = -390f;
    private float rightX = -258f;

    public Action TalkEnd = () =>{};

    void Awake()
    {
        ResetLabels();
        this.skipButton.onClickListener += delegate (GameObject obj)
        {
            OnClickSkip();
        };
    }

    public void ResetLabels()
    {
        this.nameLabel.text = string.Empty;
        this.talkLabel.text = string.Empty;
        this.bigLabel.text = string.Empty;
    }

    public void ShowTalk()
    {
        StartCoroutine(ShowTalkCor(talkList[now_step]));
    }

    public void PushSkip()
    {
        // The push goes through the button's own Click, so it is ignored while the button is
        // disabled.
        if (this.skipButton.isEnabled)
        {
            this.skipButton.Click();
        }
    }

    IEnumerator ShowTalkCor(Talk talk)
    {
        ResetLabels();
        float x = leftX;
        
        if(talk.direction== 1)
        {
            x = rightX;
        }

        SetPosition(gameObject, x, transform.localPosition.y, transform.localPosition.z);
        this.nameLabel.text = talk.name;
        // The flag resets for each line, so a skip affects only the line in progress.
        isSkip = false;
        this.skipButton.gameObject.SetActive(true);
        // Splitting into single characters lets each one appear with its own delay.
        List<string> sList = substringAtCount(talk.talk, 1);
        string viewString = string.Empty;
        string bigString = string.Empty;
        bool isBig = false; bool isYellow = false;
        foreach (string s in sList)
        {
            string add_string = string.Empty;
            // # becomes a newline.
            if (s == "#")
            {
                add_string = s.Replace("#", "\n");
            }
            else if (s == "$")
            {
                // $ toggles big mode. The opening $ adds nothing and skips the wait. At the
                // closing $, isBig is already false again, so its two newlines go to the normal
                // text.
                if (isBig == false)
                {
                    isBig = true;
                    continue;
                }
                else
                {
                    isBig = false;
                    add_string = "\n\n";
                }
            }
            else if (s == "*")
            {
                // * alternates between opening a yellow NGUI colour tag and closing it with [-].
                // An odd count leaves the tag open.
                if(isYellow == false)
                {
                    isYellow = true;
                    add_string = "[FFFF00]";
                }
                else
                {
                    isYellow = false;
                    add_string = "[-]";
                }
            }
            else
            {
                add_string = s;
            }
            // Text between a $ pair goes to bigLabel and everything else to talkLabel. Both labels
            // are rewritten after every character.
            if (isBig == true)
            {
                bigString += add_string;
            }
            else
            {
                viewString += add_string;
            }
            this.talkLabel.text = viewString;
            this.bigLabel.text = bigString;
            // Once skip is pressed, the loop runs to the end without yielding, so the rest of the
            // text appears in the same frame.
            if (isSkip == false)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        // now_step advances only after the whole line has been shown.
        now_step++;
        this.skipButton.gameObject.SetActive(false);

        TalkEnd();
    }

    void OnClickSkip()
    {
        isSkip = true;
    }

    List<string> substringAtCount(string source, int count)
    {
        List<string> list = new List<string>();
        // Makes ceil(length / count) pieces. Example: length 7 and count 3 gives pieces of 3, 3
        // and 1 characters, where the last takes the remainder through Substring with no length.
        // Empty input gives an empty list.
        int loopCount = (int)System.Math.Ceiling(source.Length / (double)count);
        for (int i = 0; i < loopCount; i++)
        {
            int lengthCount = count * i;
            if (lengthCount >= source.Length)
            {
                break;
            }
            if ((lengthCount + count) > source.Length)
            {
                list.Add(source.Substring(lengthCount));
            }
            else
            {
                list.Add(source.Substring(lengthCount, count));
            }
        }

        return list;
    }
}
