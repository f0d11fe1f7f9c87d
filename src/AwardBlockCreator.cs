/*
 * Pools award blocks, loading prefab variants by appending 0, 1, 2 and so on to the prefab path
 * until a load fails; creation uses only the first variant and sets both value fields.
 */
using UnityEngine;

public class AwardBlockCreator : Pools<AwardBlock, AwardBlockCreator> 
{
	private readonly string PrefabName = "Spawnable/AwardBlock";
	
	protected override void OnAwake ()
	{
		base.OnAwake ();
		mDefaultSize = 2;
		AwardBlock instance = null;
		int index = 0;
		while (true)
		{
			instance = Resources.Load<AwardBlock>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + index.ToString());
			if (instance == null) break;
			InstancePrefabList.Add(instance);
			index++;
		}
	}
	
	public AwardBlock CreateAwardBlock(int value = 0)
	{
		AwardBlock awardBlock = CreatePoolInstanceType(0);
		awardBlock.CurrentMaxValue = value;
		awardBlock.Value = value;
		return awardBlock;
	}
}
