/*
 * Airplane piece that, when popped, pops a pattern group around itself and launches a flying copy
 * of itself at a chosen board node. DoPop waits 0.2 s and then clones this object into the upper
 * layer with state TakingOff. The clone's first Update calls TakeOff, which scores the nodes in
 * SearchGoal and CheckScore and reserves the winner in the static occupiedGoalNode list.
 * GeneratePath builds a turning arc and then a straight approach, and FlyToGoal tweens along it
 * with DOTween, destroying the plane and popping the goal when it lands.
 */
using PelviRio;
using DG.Tweening;
using JsonFx.Json;
using System.Collections.Generic;
using UnityEngine;

// 飞机
public class GamePuzzleNodeAirplane : GamePuzzleNode
{
    public string TakeOffSFXName;
    public string StopSFXName;

    /// <summary>
    /// One plane's lifecycle: Idle on the board, TakingOff for the one frame between cloning and
    /// the Update that launches it, Flying during the tween, and Stopped once the tween completes.
    /// </summary>
    private enum AirplaneState
    {
        Idle,           // 空闲
        TakingOff,      // 正在起飞
        Flying,         // 正在飞
        Stopped         // 终点已被消除，停止飞行
    }

    private AirplaneState state = AirplaneState.Idle;

    /// <summary>
    /// Level target types whose counter is still above zero, filled by UpdateTargetTypes and read
    /// by CheckScore.
    /// </summary>
    private List<GameMain.TargetType> targetTypes = new List<GameMain.TargetType>();

    /// <summary>
    /// Board bounds set in Start from the first and last block positions, padded by 0.2. leftCorner
    /// is treated as the minimum x and y, rightCorner as the maximum.
    /// </summary>
    private Vector3 leftCorner;
    private Vector3 rightCorner;

    private Transform leftTrail;
    private Transform rightTrail;

    public float flyingSpeed = 4.0f;                // 飞行速度
    private bool flyClockwise = true;               // 顺时针飞行
    public float flyingRadius = 2f;                 // 转弯最小半径
    public float flyingDurationLimit = 3.0f;        // 飞翔总时间限制
    /// <summary>
    /// Step of the interpolation parameter for every arc and line segment in GeneratePath; 0.03
    /// gives about 33 points per segment.
    /// </summary>
    private float slerpUnit = 0.03f;                // 计算路径节点插值使用
    /// <summary>
    /// Count of path rebuilds so far; above 10, GeneratePath stops flipping or shrinking and
    /// accepts what it has.
    /// </summary>
    private int pathRetried = 0;                    // 误差回归计数

    /// <summary>
    /// Static, so all planes share it: SearchGoal skips nodes listed here so two planes do not pick
    /// the same goal.
    /// </summary>
    public static List<PuzzleNodeInstance> occupiedGoalNode = new List<PuzzleNodeInstance>();   // 已被索敌的目标

    /// <summary>
    /// Point test against the padded board rectangle; a point exactly on an edge counts as inside.
    /// </summary>
    bool OutOfBoard(Vector3 pos)
    {
        return pos.x < leftCorner.x || pos.x > rightCorner.x || pos.y < leftCorner.y || pos.y > rightCorner.y;
    }

    // 出界判定，根据方形外切轴对称线上四点判断
    bool OutOfBoard(Vector3 sphereCenter, float radius)
    {
        // Only these four probes are tested: with center (0,0) and radius 2 they are (0,2),
        // (0,-2), (-2,0) and (2,0), and the diagonal parts of the circle are not checked.
        Vector3 axisUp = sphereCenter + new Vector3(0f, 1f, 0f) * radius;
        Vector3 axisDown = sphereCenter + new Vector3(0f, -1f, 0f) * radius;
        Vector3 axisLeft = sphereCenter + new Vector3(-1f, 0f, 0f) * radius;
        Vector3 axisRight = sphereCenter + new Vector3(1f, 0f, 0f) * radius;

        return OutOfBoard(axisUp) || OutOfBoard(axisDown) || OutOfBoard(axisLeft) || OutOfBoard(axisRight);
    }

    /// <summary>
    /// Returns world points from startPos to endPos: an arc around a circle of radius flyingRadius
    /// that passes through startPos, then a straight line to endPos. distance sums the arc steps
    /// plus the straight leg and sets the tween duration. A failed attempt changes flyClockwise,
    /// flyingRadius, slerpUnit and pathRetried and recurses, so those fields keep the adjusted
    /// values afterwards.
    /// </summary>
    List<Vector3> GeneratePath(Vector3 startPos, Vector3 endPos, out float distance)
    {
        List<Vector3> list = new List<Vector3>();
        distance = 0f;

        // 计算转弯球中心点
        Vector3 leftUpNormal = new Vector3(-1.74f, 1f, 0f);
        // The circle center lies flyingRadius from startPos along (-1.74, 1) normalized:
        // down-right of the start when clockwise, up-left when counter-clockwise.
        Vector3 sphereCenter = (flyClockwise) ? //根据飞行方向画转弯球
             startPos - leftUpNormal.normalized * flyingRadius
            : startPos + leftUpNormal.normalized * flyingRadius;

        Vector3 startRadiu = startPos - sphereCenter;
        Vector3 endRadiu;

        // The circle is rejected if any axis probe leaves the board or if endPos lies inside it.
        if (OutOfBoard(sphereCenter, flyingRadius) || ((endRadiu = endPos - sphereCenter).magnitude < flyingRadius))
        {
            // After more than 10 retries the warning is logged and the current circle is used
            // anyway.
            if (pathRetried > 10)
            {
                GameDebug.LogWarning("out of board, retried too many times!");
            }
            else
            {
                // The first failure flips direction; each later one halves the radius and doubles
                // slerpUnit, e.g. radius 2 → 1 → 0.5 with step 0.03 → 0.06 → 0.12, so the spacing
                // between points stays about the same.
                if (pathRetried > 0) // 已经回归了一次，再次失败说明变更方向无益
                {
                    GameDebug.LogWarning("out of board, reduce the radius!");
                    flyingRadius /= 2f;
                    slerpUnit *= 2f;
                    pathRetried++;
                    return GeneratePath(startPos, endPos, out distance);
                }
                else
                {
                    GameDebug.Log("out of board, change the direction!");
                    flyClockwise = !flyClockwise;
                    pathRetried++;
                    return GeneratePath(startPos, endPos, out distance);
                }
            }
        }

        Vector3 turning;
        Vector3 end;
        // Below, turning and end are used as two points on the circle; whichever one's travel
        // direction points at endPos becomes the exit radius.
        MathUtility.GetTangentPoints(sphereCenter, flyingRadius, endPos, out turning, out end);

        Vector3 rStart = turning - sphereCenter;
        Vector3 rEnd = end - sphereCenter;
        Vector3 tangentLineStart;
        Vector3 tangentLineEnd;

        // The travel direction at a point is its radius turned by 90°: (y, -x) clockwise, (-y, x)
        // counter-clockwise. For example, radius (1,0) gives (0,-1) clockwise.
        if (flyClockwise)
        {
            tangentLineStart = new Vector3(rStart.y, -rStart.x, 0f);
            tangentLineEnd = new Vector3(rEnd.y, -rEnd.x, 0f);
        }
        else
        {
            tangentLineStart = new Vector3(-rStart.y, rStart.x, 0f);
            tangentLineEnd = new Vector3(-rEnd.y, rEnd.x, 0f);
        }

        Vector3 turnRadius;

        // Unity's Vector3 == compares approximately. If neither point fits, the direction flips
        // and the path is rebuilt. Past 10 retries the path falls back to the single point endPos
        // with straight-line distance.
        if (tangentLineStart.normalized == (endPos - turning).normalized)
        {
            turnRadius = rStart;
        }
        else if (tangentLineEnd.normalized == (endPos - end).normalized)
        {
            turnRadius = rEnd;
        }
        else
        {
            if (pathRetried > 10)
            {
                list.Add(endPos);
                distance += Vector3.Distance(endPos, startPos);
                return list;
            }
            else
            {
                flyClockwise = !flyClockwise;
                pathRetried++;
                return GeneratePath(startPos, endPos, out distance);
            }
        }

        // outerCenter is the radius opposite the midpoint of the start and exit radii, on the far
        // side of the circle; routing through it forces the long way round.
        Vector3 outerCenter = Vector3.Slerp(startRadiu, turnRadius, 0.5f) * -1f;
        Vector3 nextPos1 = sphereCenter + Vector3.Slerp(startRadiu, turnRadius, 0.1f);

        Vector3 lastPos = startPos;

        // A point 10% along the short arc lying left of the start means the short arc heads back,
        // so the arc goes start → far side → exit instead.
        if (nextPos1.x < startPos.x) // 如果是反回去飞
        {
            for (float i = slerpUnit; i < 1.0f; i += slerpUnit)
            {
                Vector3 pos = sphereCenter + Vector3.Slerp(startRadiu, outerCenter, i);
                list.Add(pos);
                distance += Vector3.Distance(pos, lastPos);
                lastPos = pos;
            }

            for (float i = 0f; i < 1.0f; i += slerpUnit)
            {
                Vector3 pos = sphereCenter + Vector3.Slerp(outerCenter, turnRadius, i);
                list.Add(pos);
                distance += Vector3.Distance(pos, lastPos);
                lastPos = pos;
            }
        }
        else
        {
            for (float i = slerpUnit; i < 1.0f; i += slerpUnit)
            {
                Vector3 pos = sphereCenter + Vector3.Slerp(startRadiu, turnRadius, i);
                list.Add(pos);
                distance += Vector3.Distance(pos, lastPos);
                lastPos = pos;
            }

            // euler z is the 0–360 angle between the start and exit radii. Under 90° either way
            // (40° or 320°, say), a full extra loop exit → far side → start → exit is added; at
            // 120° none is.
            Quaternion q = Quaternion.FromToRotation(startRadiu, turnRadius);
            float angle = q.eulerAngles.z;

            if (angle < 90f || (360f - angle) < 90f)
            {
                GameDebug.Log("fly a circle");
                for (float i = 0f; i < 1.0f; i += slerpUnit)
                {
                    Vector3 pos = sphereCenter + Vector3.Slerp(turnRadius, outerCenter, i);
                    list.Add(pos);
                    distance += Vector3.Distance(pos, lastPos);
                    lastPos = pos;
                }
                for (float i = 0f; i < 1.0f; i += slerpUnit)
                {
                    Vector3 pos = sphereCenter + Vector3.Slerp(outerCenter, startRadiu, i);
                    list.Add(pos);
                    distance += Vector3.Distance(pos, lastPos);
                    lastPos = pos;
                }
                for (float i = 0f; i < 1.0f; i += slerpUnit)
                {
                    Vector3 pos = sphereCenter + Vector3.Slerp(startRadiu, turnRadius, i);
                    list.Add(pos);
                    distance += Vector3.Distance(pos, lastPos);
                    lastPos = pos;
                }
            }
        }

        // Straight leg from the last arc point to endPos in the same steps; its length is counted
        // from turning.
        for (float i = slerpUnit; i < 1.0f; i += slerpUnit)
        {
            Vector3 pos = Vector3.Lerp(lastPos, endPos, i);
            list.Add(pos);
        }
        list.Add(endPos);
        distance += Vector3.Distance(endPos, turning);

        return list;
    }

    /// <summary>
    /// Locks the goal for the whole flight; OnComplete unlocks it.
    /// </summary>
    private void FlyToGoal(PuzzleNodeInstance goalNode)
    {
        goalNode.Lock();
        Vector3 myPos = transform.position;
        var goalPos = goalNode.SceneNode.transform;
        Vector2 blockSize = GameMain.Instance.GetBlockSize();
        var parent = goalPos.parent;
        // The aim point is half a block above the goal's local position, converted to world
        // through its parent.
        Vector3 cell = parent.TransformPoint(goalPos.localPosition + new Vector3(0.0f * blockSize.x, 0.5f * blockSize.y, 0f));
        float distance;

        List<Vector3> routePoints = GeneratePath(myPos, cell, out distance);

        Vector3 lastPos = myPos;
        Vector3 lastUp = new Vector3();

        Sequence sequence = DOTween.Sequence();
        // Distance 10 at speed 4 gives 2.5 s; distance 16 would give 4 s and is capped to 3 s.
        float time = distance / flyingSpeed;

        if (time > flyingDurationLimit)
        {
            GameDebug.Log("flying duration limited.");
            time = flyingDurationLimit;
        }

        var tween = transform.DOPath(routePoints.ToArray(), time, PathType.CatmullRom, PathMode.TopDown2D, 10)
            .OnUpdate(() =>
            {
                // lastPos starts at myPos, so the first update only records the position. Rotation
                // stops within 0.1 of the aim point.
                if (lastPos != myPos)
                {
                    if ((cell - lastPos).magnitude > 0.1f)
                    {
                        // 插值旋转，减少打到格子上的瞬间旋转跳变
                        Vector3 forward = Vector3.Lerp(lastPos, transform.position, 0.2f);
                        // The up vector takes the direction of the last frame's movement, plus a
                        // fixed 30° turn about z.
                        transform.up = forward - lastPos;
                        transform.Rotate(new Vector3(0f, 0f, 30f));
                    }
                }
                lastPos = transform.position;
                lastUp = transform.up;
            }
            )
            .SetEase(Ease.Linear);

        sequence.Append(tween);

        // Destroy takes effect at the end of the frame, so the pop logic after it still runs. The
        // goal leaves occupiedGoalNode only if it can pop.
        sequence.OnComplete(() =>
        {
            goalNode.UnLock();
            goalNode.SceneNode.FSM.DoIdle();
            state = AirplaneState.Stopped;
            GameUtility.PlayPooledAuto("FX_Plane_hit", GameMain.Instance.GetPopEffLayer("FX_Plane_hit"),
                transform.parent.TransformPoint(transform.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize().y, 0f)),
                Vector3.one, Quaternion.identity, () => { }, 1f);

            Singleton<GameSoundManager>.Instance.PlaySFX(StopSFXName);

            Destroy(gameObject);

            PuzzlePoppingMethod poppingMethod = goalNode.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.PuzzleItem);

            if (goalNode.CanPop(poppingMethod))
            {
                var puzzleInstance = goalNode.GetEffectiveNode() as PuzzleNodeInstance;
                GameDebug.Log("goal node popped!");
                puzzleInstance.PopSelf(true, PuzzlePoppingMethod.ElimitateType.PuzzleItem);
                occupiedGoalNode.Remove(goalNode);
            }
        });

    }

    /// <summary>
    /// With no eligible goal the copy is destroyed without flying.
    /// </summary>
    void TakeOff()
    {
        PuzzleNodeInstance goalNode = SearchGoal();
        if (goalNode == null)
        {
            Destroy(gameObject);
            return;
        }
        FlyToGoal(goalNode);
    }

    /// <summary>
    /// Clones this whole object and shifts it by 0.8 block width and 1 block height, the same
    /// fractions as its new pivot. state is set last so any OnEnable reset to Idle during
    /// Instantiate or SetActive happens first.
    /// </summary>
    void CreateFlyingPlane()
    {
        GameObject plane = UnityEngine.Object.Instantiate(gameObject);
        plane.GetComponent<RectTransform>().pivot = new Vector2(0.8f, 1f);
        plane.transform.SetParent(GameMain.Instance.NodeUpperLayer);
        plane.transform.position = plane.transform.parent.TransformPoint(plane.transform.localPosition + new Vector3(0.8f * GameMain.Instance.GetBlockSize().x, 1f * GameMain.Instance.GetBlockSize().y, 0f));
        plane.SetActive(true);
        plane.GetComponent<GamePuzzleNodeAirplane>().state = GamePuzzleNodeAirplane.AirplaneState.TakingOff;
    }

    public override void DoPop()
    {
        PuzzlePopGroup popGroup = new PuzzlePopGroupPattern(NodeInstance,
        PuzzlePatternGroup.Pattern.HV, PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeLimitedLine1_3);
        List<PuzzleNodeInstance> list = popGroup.PopList;
        // Drops nodes that are about to merge or are not idle from the list returned by PopList.
        list.RemoveAll((PuzzleNodeInstance n) => { return n.IsGoingToBeMerged || !n.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle); });

        // With an auto-pop delay and nothing to pop, the plane returns to idle without firing.
        if (NodeInstance.AutoPopDelay > 0f && !popGroup.CanPop())
        {
            FSM.DoIdle();
        }
        else
        {
            GameUtility.PlayPooledAuto("FX_Plane_attack", GameMain.Instance.GetPopEffLayer("FX_Plane_attack"), transform.parent.TransformPoint(transform.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize().y, 0f)), Vector3.one, Quaternion.identity, () => { }, 2.0f);
            // The group pop, the base pop and the launch wait 0.2 s, while the attack effect and
            // takeoff sound start at once.
            Singleton<UnityTimer>.Instance.StartTimer(0.2f, () =>
            {
                popGroup.Pop(true);

                base.DoPop();

                CreateFlyingPlane();
            });
            Singleton<GameSoundManager>.Instance.PlaySFX(TakeOffSFXName);
        }
    }

    /// <summary>
    /// The list is not cleared here, so repeated calls can add duplicates; CheckScore only uses
    /// Contains, so scores are unaffected.
    /// </summary>
    private void UpdateTargetTypes()
    {
        List<PuzzleGameLevel.Target> targets = GameMain.Instance.Level.Targets;

        foreach (var target in targets)
        {
            int count = GameMain.Instance.Level.GetTargetCounter(target.Type);

            if (count > 0)
            {
                targetTypes.Add(target.Type);
            }
        }
    }

    /// <summary>
    /// Keeps all nodes tied at the top score, skipping locked or empty blocks, non-idle nodes and
    /// nodes claimed by another plane. Scores are never negative and highestScore starts at 0, so
    /// any eligible node can win; null means none was eligible. The random pick is reserved before
    /// returning.
    /// </summary>
    PuzzleNodeInstance SearchGoal()
    {
        UpdateTargetTypes();

        List<PuzzleBlock> list = GameMain.Instance.GetScene().PuzzleBlocks;

        int highestScore = 0;
        List<PuzzleNodeInstance> candidates = new List<PuzzleNodeInstance>();

        for (int i = 0; i < list.Count; i++)
        {
            var block = list[i];
            var node = block.StayingNode;
            if (block.IsLocked() || node == null || !block.StayingNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) || occupiedGoalNode.Contains(node))
            {
                continue;
            }

            int score = CheckScore(node);
            if (score > highestScore)
            {
                candidates.Clear();
                candidates.Add(block.StayingNode);
                highestScore = score;
            }
            else if (score == highestScore)
            {
                candidates.Add(block.StayingNode);
            }
        }

        GameDebug.Log("search over, highest score: " + highestScore);

        if (candidates.Count == 0)
        {
            return null;
        }

        PuzzleNodeInstance goalNode = candidates[UnityEngine.Random.Range(0, candidates.Count)];

        occupiedGoalNode.Add(goalNode);

        return goalNode;
    }

    // 校验方式是任意游戏目标+100，特殊块在飞机目标列表中越靠前，目标优先级越高
    int CheckScore(PuzzleNodeInstance node)
    {
        int score = 0;
        var nodeValue = GameMain.Instance.GetTargetType(node);
        if (targetTypes.Contains(nodeValue))
        {
            score += 100;
        }

        if (node.IsNormalNode())
        {
            score += 1;
            if (!node.HasContinuousNode())
            {
                score += 1;
            }
        }
        else
        {
            List<LevelData.AirplaneGoal> goals = GameMain.Instance.Level.LData.AirplaneGoals;
            for (int i = 0; i < goals.Count; i++)
            {
                LevelData.AirplaneGoal goal = goals[i];
                if (goal.Goals.Contains(node.NodeNumber))
                {
                    score += (goals.Count - i) * 10;
                    break;
                }
            }
        }

        return score;
    }

    protected override void Update()
    {
        base.Update();

        // Switching to Flying makes TakeOff run only once. If TakeOff destroyed the copy, the
        // trail lines still run because destruction waits for the end of the frame.
        if (state == AirplaneState.TakingOff)
        {
            TakeOff();
            state = AirplaneState.Flying;
            leftTrail.gameObject.SetActive(true);
            rightTrail.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Any enable resets the plane to Idle, so only CreateFlyingPlane's TakingOff starts a flight.
    /// </summary>
    void OnEnable()
    {
        state = AirplaneState.Idle;
    }

    /// <summary>
    /// Unity runs Start before the first Update, so the bounds exist before any path is built.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        List<PuzzleBlock> sceneBlocks = GameMain.Instance.GetScene().PuzzleBlocks;

        // Assumes the first block has the smallest x and y and the last block the largest.
        leftCorner = sceneBlocks[0].SceneBlock.transform.position;

        leftCorner.x -= 0.2f;
        leftCorner.y -= 0.2f;

        rightCorner = sceneBlocks[sceneBlocks.Count - 1].SceneBlock.transform.position;

        rightCorner.x += 0.2f;
        rightCorner.y += 0.2f;

        leftTrail = transform.Find("trail011");
        rightTrail = transform.Find("trail02");

        // Random.Range(1, 3) with ints returns 1 or 2, so either direction is equally likely.
        if (UnityEngine.Random.Range(1, 3) > 1)
        {
            flyClockwise = true;
        }
        else
        {
            flyClockwise = false;
        }
    }
}
