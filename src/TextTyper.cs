/*
 * Reveals a Text's content piece by piece. OnEnable splits content into single characters or
 * space-separated words. After Play, Update appends one piece each time deltaTime seconds have
 * built up, and stops after the last piece.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TextTyper : MonoBehaviour
{
    public enum SplitMethod { BySpace, ByChar }

    public SplitMethod spliteMethod;
    public string content;
    public float deltaTime;
    public bool AutoPlay;

    private bool isPlay;
    private Text text;

    private float tmpTime;
    private List<string> contentGroup;
    private int index;

    void OnEnable()
    {
        text = GetComponent<Text>();
        text.text = string.Empty;
        switch (spliteMethod)
        {
            case SplitMethod.ByChar:
                contentGroup = new List<string>();
                for (int i = 0; i < content.Length; i++)
                {
                    contentGroup.Add(content.Substring(i, 1));
                }
                break;
            case SplitMethod.BySpace:
                // Split keeps empty pieces, so two spaces in a row, or empty content, yield an
                // empty word.
                contentGroup = content.Split(' ').ToList();
                break;
        }

        if (AutoPlay)
            Play();
    }

    public void Play()
    {
        isPlay = true;
        text.text = string.Empty;
        index = 0;
        tmpTime = 0;
    }

    void Update()
    {
        if (isPlay)
        {
            if (index >= contentGroup.Count)
            {
                isPlay = false;
                return;
            }

            if ((tmpTime += Time.deltaTime) >= deltaTime)
            {
                tmpTime = 0;
                // BySpace adds the space back after every word, including the last one.
                text.text += contentGroup[index++] + (spliteMethod == SplitMethod.BySpace ? " " : string.Empty);
            }
        }
    }
}
