/*
 * Adds the Type index that typed pools use to pick each instance's stack.
 */
using UnityEngine;

//带类型索引的对象池参考的实例基类
public class PoolInstanceWithType : PoolInstance
{
	public int Type{ get; set; }
}
