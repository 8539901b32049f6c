/*
 * Fires a Flap or Jump animation trigger at start, chosen by _second, then every idleTime seconds
 * after level load picks one at random.
 */
using UnityEngine;

public class PenguinScript : MonoBehaviour 
{
	Animator _animator;
	[SerializeField] bool _second;
	[SerializeField] float idleTime = 10f;
	float previousTime;

	void Start()
	{
		_animator = GetComponent<Animator>();
		if(!_second)
			_animator.SetTrigger("Flap");
		else
			_animator.SetTrigger("Jump");
	}

	void Update()
	{
		if(Time.timeSinceLevelLoad - previousTime > idleTime)
		{
			if(Random.value >= .5)
				_animator.SetTrigger("Flap");
			else
				_animator.SetTrigger("Jump");
			previousTime = Time.timeSinceLevelLoad;
		}

	}

}
