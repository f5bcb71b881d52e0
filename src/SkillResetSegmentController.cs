/*
 * Keeps a skill-reset row's button enabled and rewrites its fixed Japanese name and description
 * every frame. Its click handler is empty.
 */
using UnityEngine;

public class SkillResetSegmentController : MonoBehaviour
{
    public UnityEngine.UI.Text Name;
    public UnityEngine.UI.Text Explanation;
    public UnityEngine.UI.Button button;
    void Start()
    {
        UpdateView();
    }

    void Update()
    {
        UpdateView();
    }

    void UpdateView()
    {
        button.interactable = true;
        Name.text = "スキル待ち時間リセット";
        Explanation.text = "すべてのスキル待ち時間をゼロにします。\n(効果は一回だけです)";
    }

    public void OnClick()
    {

    }
}
