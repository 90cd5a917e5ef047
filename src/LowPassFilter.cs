using UnityEngine;

/// <summary>
/// Moves _go toward the last position given to SetDestPosition, stepping once per fixed update
/// until every axis is within _threshold.
/// </summary>
public class LowPassFilter : MonoBehaviour
{
    public GameObject _go;
    private Vector3 _dest;
    private Vector3 _sum = new Vector3();
    public float _latencyFactor = 0.1f;
    public float _threshold = 0.1f;
    private bool _finished = true;

    void Start()
    {
    }

    public void SetDestPosition(Vector3 dest)
    {
        _dest = dest;
        _finished = false;
    }

    void FixedUpdate()
    {
        if (_finished == true) return;
        if (!_go) return;

        Vector3 diff = new Vector3();
        diff.x = _dest.x - _go.transform.position.x;
        diff.y = _dest.y - _go.transform.position.y;
        diff.z = _dest.z - _go.transform.position.z;
        // _sum accumulates every difference since creation and is never reset; the new position
        // is the current position plus a step of _latencyFactor times the difference.
        _sum.x += diff.x;
        _sum.y += diff.y;
        _sum.z += diff.z;

        float newPosX = _go.transform.position.x + diff.x * _latencyFactor;
        float newPosY = _go.transform.position.y + diff.y * _latencyFactor;
        float newPosZ = _go.transform.position.z + diff.z * _latencyFactor;

        _go.transform.position = new Vector3(newPosX, newPosY, newPosZ);

        // These compare absolute differences, so every axis must be within _threshold to count as
        // arrived.
        if (Mathf.Abs(diff.x) < _threshold && Mathf.Abs(diff.y) < _threshold && Mathf.Abs(diff.z) < _threshold)
            _finished = true;
    }
}
