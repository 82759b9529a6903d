using UnityEngine;
using DG.Tweening;
public class Basics : MonoBehaviour
{
	public Transform cubeA;
	public Transform cubeB;


	void Start()
	{
		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
		// Let's DOMove this object 2 world-space units away from its current
		// position (relative), taking 1 second to accomplish the tween
		cubeA.DOMove( new Vector3( -2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

		// We can achieve the same result in a different way

		DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3( -2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
	}
}
