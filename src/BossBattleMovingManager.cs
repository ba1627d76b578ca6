/*
 * Treats the inspector array of BattleNodes as a ring and tracks the player's node by a current
 * index. Left and right steps wrap around the ring, and offset lookups resolve positions relative
 * to a node. GetClosestNode realigns the index with a transform, and LowerNodes tweens every node
 * downward while carrying the player on the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BloomixQuest.UI.Game.BossBattle;
using Holoville.HOTween;
using UnityEngine;

using BossBattle;
using Object = System.Object;
using Random = System.Random;

public class BossBattleMovingManager : MonoBehaviour
{
    [SerializeField]
    private BattleNode[] _nodes;

    private List<BattleNode> _nodesList = new List<BattleNode>();
    public List<BattleNode> Nodes { get { return _nodesList; } }
    private int _currentNodeIndex = 0;
    // Use this for initialization
    private void Start () 
    {
        // Copies the array into the list that Nodes exposes. GetClosestNode and GetCurrentNode
        // index this list while the step methods index the array, and both keep the same order.
        for (int i = 0; i < _nodes.Length; i++)
        {
            _nodesList.Add(_nodes[i]);
        }
    }

	public Transform GetLeftTransform()
	{
        // Wraps from the first node to the last: with 6 nodes, index 0 becomes 5.
        _currentNodeIndex--;
        if (_currentNodeIndex == -1)
            _currentNodeIndex = _nodes.Length - 1;

	    return _nodes[_currentNodeIndex].Node;
	}
    public Transform GetRightTransform()
    {
        _currentNodeIndex++;
        if (_currentNodeIndex == _nodes.Length)
            _currentNodeIndex = 0;

        return _nodes[_currentNodeIndex].Node;
    }

    /// <summary>
    /// A value of -1000 means "use the current index". The sum wraps only once, so it must lie
    /// between -Length and 2×Length-1: with 6 nodes, current 4 and move 3 give 7, which wraps to 1.
    /// The returned point is one unit above the node.
    /// </summary>
    public Vector3 GetNodePosition(int nodeMoveIndex, int curNodeIndex = -1000)
    {
        if(curNodeIndex == -1000)
            curNodeIndex = _currentNodeIndex;

        int nodeIndex = curNodeIndex + nodeMoveIndex;
        if (nodeIndex <= -1)
        {
            nodeIndex += _nodes.Length;
        }
        else if (nodeIndex >= _nodes.Length)
        {
            nodeIndex -= _nodes.Length;
        }
            
        return _nodes[nodeIndex].Node.transform.position + Vector3.up;
    }

    public int GetCurrentNodeIndex()
    {
        return _currentNodeIndex;
    }

    public BattleNode GetClosestNode(Transform from)
    {
        BattleNode nodeClosest = null;
        float nearestDistance = float.MaxValue;

        foreach (var node in Nodes)
        {
            float distance = Vector3.Distance(from.position, node.Node.position);

            // The strict comparison keeps the first node when distances tie.
            if (distance < nearestDistance)
            {
                nearestDistance = distance;

                nodeClosest = node;
            }
        }

        if (nodeClosest == null)
        {
            MonoLog.LogError(MonoLog.Channel.BossBattle, "Closest node is null");
        }

        // Moves the current index to the found node; with an empty list this is IndexOf(null),
        // which gives -1.
        _currentNodeIndex = Nodes.IndexOf(nodeClosest);

        return nodeClosest;
    }

    public List<BattleNode> GetRandomNodes(int count)
    {
        List<BattleNode> shuffled = new List<BattleNode>(Nodes);
        Random random = new Random();

        // Takes the front element and reinserts it at a random position among the rest, once per
        // element. The requested count must not exceed the number of nodes.
        for (int i = 0; i < shuffled.Count; i++)
        {
            var iElement = shuffled[0];
            shuffled.RemoveAt(0);
            shuffled.
                Insert(random.Next(shuffled.Count), iElement);
        }

        List<BattleNode> result = new List<BattleNode>();

        for (int i = 0; i < count; i++)
        {
            result.Add(shuffled[i]);
        }

        return result;
    }

    /// <summary>
    /// Walks offset steps forward from the current node, wrapping around, without changing the
    /// current index; a zero or negative offset returns the current node.
    /// </summary>
    public BattleNode GetStartNode(int offset)
    {
        int index = _currentNodeIndex;
        for (int i = 0; i < offset; i++)
        {
            index ++;
            if (index == _nodes.Length)
                index = 0;
        }

        return _nodes[index];
    }

    public BattleNode GetCurrentNode()
    {
        return Nodes[_currentNodeIndex];
    }

    public void LowerNodes(Action onFinish)
    {
        LowerNodes(2, 3, onFinish);
    }

    public void LowerNodes(int randMinSpeed, int randMaxSpeed, Action onFinish)
    {
        foreach (var node in Nodes)
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localPosition",
                new Vector3(node.Node.localPosition.x, node.Node.localPosition.y - 35, node.Node.localPosition.z));
            tp.Ease(EaseType.EaseInOutCubic);
            // Only the current node's tween carries the player and reports completion, so onFinish
            // runs once.
            if (GetCurrentNode().Node == node.Node)
            {
                PlayerBehaviour player = BossBattleFacade.Instance.Controller.View.Player;

                player.transform.parent = node.Node;

                tp.OnComplete(() =>
                {
                    player.transform.parent = null;
                    if (onFinish != null)
                        onFinish();
                });
            }

            // The int overload of UnityEngine.Random.Range excludes its maximum, so the defaults 2
            // and 3 always give a 2-second tween.
            float speed = UnityEngine.Random.Range(randMinSpeed, randMaxSpeed);

            HOTween.To(node.Node, speed, tp);
        }
    }
}
