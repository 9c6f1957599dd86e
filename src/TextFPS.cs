/*
 * Debug overlay that shows the frame rate each frame. Optional texts show part of the current
 * block's name and the last reported error type.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFPS : MonoBehaviour
{
    private Text text;

    public Text blockText;
    public Text errorText;

    private void Start()
    {
        text = GetComponent<Text>();

        BlocksManager blocksManager = GameObject.Find("scripts").GetComponent<BlocksManager>();
        if (blocksManager)
        {
            BlockStartHandler(blocksManager.GetLastBlock());
        }
    }

    private void LateUpdate()
    {
        // A deltaTime of 0.0167 seconds gives 59.88, which the int cast truncates to 59.
        text.text = ((int)(1f / Time.deltaTime)).ToString();
    }

    private void OnEnable()
    {
        EventStartBlock.OnStartBlockEvent += BlockStartHandler;
        EventSetError.OnSetErrorEvent += SetErrorHandler;
    }

    private void OnDisable()
    {
        EventStartBlock.OnStartBlockEvent -= BlockStartHandler;
        EventSetError.OnSetErrorEvent -= SetErrorHandler;
    }

    private void BlockStartHandler(GameObject block)
    {
        if (blockText)
        {
            // Takes the three characters starting at index 13, so block names need at least 16
            // characters.
            blockText.text = block.name.Substring(13,3);
        }  
    }

    private void SetErrorHandler(string type)
    {
        if (errorText)
        {
            errorText.text = type;
        }
    }
}
