/*
 * This moves its GameObject at a constant speed toward the target given to RunMove, and
 * Vector3.MoveTowards stops it exactly on the target. Start destroys the other MoveTowards
 * components on the same object.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour
{
    private bool _inMotion = false;
    private float _speed;
    private Vector3 _target;
    public void RunMove(Vector3 target, float speed)
    {
        _target = target;
        _speed = speed;
        _inMotion = true;
    }

    private void Start()
    {
        MoveTowards[] movers = gameObject.GetComponents<MoveTowards>();
        for (int i = 0; i < movers.Length; i++)
        {
            if (movers[i] != this)
            {
                Destroy(movers[i]);
            }
        }
    }

	private void Update ()
    {
	    if (_inMotion)
        {
            transform.position = Vector3.MoveTowards(transform.position, _target, _speed * Time.deltaTime);
        }
	}
}
