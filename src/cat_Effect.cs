/*
 * Runs the dissolve shader effect on the cat's sprite: appear fades it in when this object starts,
 * and disappear fades it out at the end of a level. Update moves the _DissolveAmount shader value
 * by the frame time in whichever state is active. Finishing the fade-in swaps to the second
 * material, starts the level timer if no death is counted yet, and hands control to input.
 * Finishing the fade-out hides the cat, saves the level result and raises showCompleteUI. While
 * the outline flag is set, the outline colour is randomized every 120 frames.
 */
using System.IO.IsolatedStorage;
using UnityEngine;

public class cat_Effect : MonoBehaviour
{
    Material material;

    private float dissolvingAmount;

    public enum Dissolving { None, Disappear, Appear, Finished };
    public Dissolving dissolve;

    SpriteRenderer sp;
    private bool canChangeOutlineColor;
    private Color outlineColor;
    private float color_one;
    private void Awake()
    {
        sp = UnitySingleton<cat_controller>.Instance.catTransform.GetComponent<SpriteRenderer>();
        material = sp.material;
        dissolve = Dissolving.None;
    }
    // Start is called before the first frame update
    void Start()
    {
        outlineColor = new Color(0, 0, 0, 1);
        canChangeOutlineColor = false;
        appear();
    }
    
    public void disappear()//逐渐消失
    {
        
        sp.material = UnitySingleton<cat_controller>.Instance.materials[0];
        material = sp.material;
        // The fade-out starts at 0.2 and rises at one unit per second to 1, so it takes about 0.8
        // s.
        dissolvingAmount = 0.2f;
        material.SetFloat("_DissolveAmount", dissolvingAmount);
        dissolve = Dissolving.Disappear;
        // The timer stops as the fade-out begins, so the fade time is not counted in the level
        // time.
        Singleton<timeInEachLevel>.Instance.finishCountTime();
    }
    public void appear()//逐渐出现
    {
        
        sp.material = UnitySingleton<cat_controller>.Instance.materials[0];
        material = sp.material;
        // The fade-in starts at 1 and falls at one unit per second until it drops below 0.3, after
        // about 0.7 s.
        dissolvingAmount = 1.0f;
        material.SetFloat("_DissolveAmount", dissolvingAmount);
        dissolve = Dissolving.Appear;
    }
    
    void Update()
    {
        
        if (dissolve == Dissolving.Disappear)
        {
            dissolvingAmount = Mathf.Clamp01(dissolvingAmount + Time.deltaTime);
            material.SetFloat("_DissolveAmount", dissolvingAmount);
            // The exact comparison holds because Clamp01 returns exactly 1 once the sum passes it.
            if (dissolvingAmount == 1.0f)
            {
                dissolve = Dissolving.Finished;
                UnitySingleton<cat_controller>.Instance.catTransform.localScale = Vector3.zero;

                // The level number is the tagged level object's name after its first five
                // characters, so "level3" gives 3; int.Parse throws on a name that doesn't fit.
                int level = int.Parse(GameObject.FindGameObjectWithTag("level").name.Substring(5));
                float time = Singleton<timeInEachLevel>.Instance.returnCountTime();
                gameData.updateLevelData(level, UnitySingleton<eachlevelData>.Instance.GetFishNum, time);
                

                levelData data;
                data.levelNum = level;
                data.fishCount = UnitySingleton<eachlevelData>.Instance.GetFishNum;
                data.CompleteTime = time;
                canChangeOutlineColor = false;
                Singleton<EventManager>.Instance.dispatchEvent("showCompleteUI", data);
               
                
            }
        }
        if (dissolve == Dissolving.Appear)
        {
            dissolvingAmount = Mathf.Clamp01(dissolvingAmount - Time.deltaTime);
            material.SetFloat("_DissolveAmount", dissolvingAmount);
            if (dissolvingAmount < 0.3)//渐变出现阈值
            {
                // Below the threshold the dissolve material is replaced by the outline material,
                // which the colour changes further down write to.
                sp.material = UnitySingleton<cat_controller>.Instance.materials[1];
                material = sp.material;
                canChangeOutlineColor = true;
                if (Singleton<timeInEachLevel>.Instance.DieCount == 0)
                {
                    Singleton<timeInEachLevel>.Instance.startCountTime();
                }
                dissolve = Dissolving.Finished;
                UnitySingleton<cat_controller>.Instance.catState = cat_controller.eState.WaitingForInput;
            }
        }

        if (canChangeOutlineColor && Time.frameCount % 120 == 0)
        {
            // The int overload of Random.Range excludes 100, so each channel lands in 0 to 0.99.
            // The colour is then tripled, so 0.5 becomes 1.5, giving values above 1.
            color_one = Random.Range(0, 100) / 100.0f;
            outlineColor.r = color_one;
            color_one = Random.Range(0, 100) / 100.0f;
            outlineColor.g = color_one;
            color_one = Random.Range(0, 100) / 100.0f;
            outlineColor.b = color_one;
            material.SetColor("_outlineColor", outlineColor*3.0f);
        }
        
      
     
    }
}
