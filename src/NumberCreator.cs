/*
 * Pools digit models using prefabs loaded as Number0, Number1 and onward until a name is missing,
 * so the prefab index equals the digit. Each Create method picks the prefab for num and then
 * assigns a material: award or normal, food, per-level, or a gradual-level copy. The gradual
 * materials are built here from gradualBaseMaterial, one per level from 0 to gradualLevelCount,
 * and each has its _Number shader float set to that level.
 */
using UnityEngine;

public class NumberCreator : Pools<Number, NumberCreator>
{
    public Material awardNumberMaterial;
    
    public Material normalNumberMaterial;

    public Material foodNumberMaterial;

    public Material[] levelNumberMaterial;

    public Material gradualBaseMaterial;
    public int gradualLevelCount;
    private Material[] gradualLevelNumberMaterial;

    private readonly string PrefabName = "Number/Number";

    protected override void OnAwake()
    {
        mDefaultSize = 4;
        base.OnAwake();
        int tmpI = 0;
        while (true)
        {
            Number number = Resources.Load<Number>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + tmpI);
            if (number == null)
            {
                break;
            }
            InstancePrefabList.Add(number);
            tmpI++;
        }

        if (gradualLevelCount > 0)
        {
            // The array has gradualLevelCount + 1 entries so that levels 0 through
            // gradualLevelCount each get a material; a count of 3 makes four copies.
            gradualLevelNumberMaterial = new Material[gradualLevelCount + 1];
            for (int i = 0; i <= gradualLevelCount; i++)
            {
                gradualLevelNumberMaterial[i] = new Material(gradualBaseMaterial);
                gradualLevelNumberMaterial[i].SetFloat("_Number", i);
            }
        }
    }

    public Number CreateNumber(int num, bool isAwardBlock = false)
    {
        // num is used directly as the prefab index, which matches the digit because the prefabs
        // load in numeric order.
        Number number = CreatePoolInstanceType(num);
        if (isAwardBlock)
        {
            number.ChangeNumberMaterial(awardNumberMaterial);
        }
        else
        {
            number.ChangeNumberMaterial(normalNumberMaterial);
        }
        return number;
    }

    public Number CreateFoodNumber(int num)
    {
        Number number = CreatePoolInstanceType(num);
        number.ChangeNumberMaterial(foodNumberMaterial);
        return number;
    }

    public Number CreateNumberWithLevel(int num, int level)
    {
        Number number = CreatePoolInstanceType(num);
        if (levelNumberMaterial.Length > 0)
        {
            // Out-of-range levels reuse the edge materials: with 3 materials, level 7 clamps to 2
            // and any negative level clamps to 0.
            int tmpLevel = Mathf.Clamp(level, 0, levelNumberMaterial.Length - 1);
            Material tmpMaterial = levelNumberMaterial[tmpLevel];
            number.ChangeNumberMaterial(tmpMaterial);
        }
        else
        {
            number.ChangeNumberMaterial(normalNumberMaterial);
        }
        return number;
    }

    public Number CreateNumberWithGradualLevel(int num, int level)
    {
        Number number = CreatePoolInstanceType(num);
        // Clamped to the same 0..gradualLevelCount range the material array was built for.
        level = Mathf.Clamp(level, 0, gradualLevelCount);
        number.ChangeNumberMaterial(gradualLevelNumberMaterial[level]);
        return number;
    }
}
