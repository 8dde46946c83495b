/*
 * Collects every object tagged MovePoint at Start, deactivates them, and answers nearest-point
 * queries through the static GetNearestPoint, which also reads the player's position. Awake sets
 * instance, startPoint and an empty gridWidth by gridWidth wayPoints array. OnDrawGizmos draws
 * that grid when showGizmo is set. The points are static, so the last instance to run Start
 * supplies them.
 */
using UnityEngine;

public class MovePoints : MonoBehaviour
{
    static Transform[] _movePoints;
    static Transform _player;
    static Transform _nearestPoint;

	static Transform[,] wayPoints;

    public static MovePoints instance;

    public static Vector3 startPoint;

    public bool showGizmo;

    public int gridWidth = 40;
    public float gridSize;
    public Vector2 gridStart;

    void Awake()
    {
        instance = this;
		startPoint = new Vector3(gridStart.x,0,gridStart.y);
		wayPoints = new Transform[gridWidth,gridWidth];
    }

    void Start()
    {
        GameObject[] movePointsRaw = GameObject.FindGameObjectsWithTag("MovePoint");
        _movePoints = new Transform[movePointsRaw.Length];

        for (int i = 0; i < movePointsRaw.Length; i++)
        {
            _movePoints[i] = movePointsRaw[i].transform;
            // The markers are hidden, but their transforms still give positions for the queries.
            movePointsRaw[i].active = false;
        }

        _player = PlayerController.instance.transform;
    }

    /// <summary>
    /// Needs Start to have run. It picks the point closest to from within squared distance 100 (10
    /// units) that is more than sqrt(30) ≈ 5.5 units from the player and is not lastPoint; if none
    /// qualifies, it picks a random point, which may be lastPoint.
    /// </summary>
    public static Transform GetNearestPoint(Vector3 from, Transform lastPoint)
    {
        float minDist = 100;
        _nearestPoint = null;
        int count = _movePoints.Length;

        for (int i = 0; i < count; i++)
        {
            var distFrom = (from - _movePoints[i].position).sqrMagnitude;
            var distPlayer = (_movePoints[i].position - _player.position).sqrMagnitude;

            if (distFrom < minDist && distPlayer > 30 && _movePoints[i] != lastPoint)
            {
                _nearestPoint = _movePoints[i];
                minDist = distFrom;
            }
        }

        if (_nearestPoint == null)
            _nearestPoint = _movePoints[Random.Range(0, _movePoints.Length)];

        return _nearestPoint;
    }

    void OnDrawGizmos()
    {
        if (!showGizmo)
            return;

        Gizmos.color = Color.grey;

        // i runs to gridWidth inclusive, so 40 cells draw 41 lines each way and close both far
        // edges.
        for (int i = 0; i <= gridWidth; i++)
        {
            Gizmos.DrawRay(new Vector3(gridStart.x + gridSize * i, 0
                           , gridStart.y), Vector3.forward * gridWidth * gridSize);

            Gizmos.DrawRay(new Vector3(gridStart.x, 0
                           , gridStart.y + gridSize * i), Vector3.right * gridWidth * gridSize);
        }
    }
}
