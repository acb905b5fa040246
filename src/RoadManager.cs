/*
 * Turns a list of marker objects into a closed path that can be sampled by distance travelled.
 * Init copies each marker's position, plus any RoadNodeInfo on it, into private lists, destroys
 * the markers and builds a table of cumulative distances that includes the segment from the last
 * point back to the first. GetPointInfo wraps a distance into one lap, binary-searches that table
 * for the segment it falls in, and interpolates a position and a direction frame between that
 * segment's two nodes. Init must run first, since sampling reads only the private lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour
{
    //存储路径转折点
    public List<GameObject> Points = new List<GameObject>();
    public Direction RoadType;

    //私有内部数据
    //实时存储计算所得的矩阵变化及平滑插值结果
    List<Vector3> nodes = new List<Vector3>();
    /// <summary>
    /// Holds the cumulative length at each node in ascending order, with one more entry than nodes
    /// because the closing segment is included; the last entry equals totalDistance.
    /// </summary>
    List<float> distances = new List<float>();
    private int startNode;//路线顶点，此为起始坐标
    private float totalDistance;//总的相对距离
    /// <summary>
    /// Guards Init so the markers are read and destroyed only once.
    /// </summary>
    private bool isInit = false;
    public GameObject TriggerObject;

    /// <summary>
    /// These two lists run in parallel: nodeInfoIndexs[i] is the marker index whose RoadNodeInfo
    /// produced nodeInfos[i], added in marker order so the indexes ascend.
    /// </summary>
    private List<int> nodeInfoIndexs = new List<int>();
    private List<object[]> nodeInfos = new List<object[]>();

    public float GetTotalDistance()
    {
        return totalDistance;
    }

    public void Init()
    {
        if (isInit)
            return;
        isInit = true;
        int i = 0;
        foreach (var item in Points)
        {
            nodes.Add(item.transform.position);
            // Markers without a RoadNodeInfo add only a position; i still counts them, so the
            // stored indexes match positions in nodes.
            var info = item.GetComponent<RoadNodeInfo>();
            if (info != null)
            {
                nodeInfoIndexs.Add(i);
                nodeInfos.Add(new object[] { info.NodeDirection,info.CustomInfo });
            }
            i++;
        }
        // Markers are destroyed only after every position is copied. Points is then cleared, which
        // switches the first/last point getters over to nodes.
        for (int pointIndex = 0; pointIndex < Points.Count; pointIndex++)
        {
            UnityEngine.Object.Destroy(Points[pointIndex]);
        }
        CalcuateDistances();
        Points.Clear();
    }

    //根据路径总长度，更新每个路径中心点在总长度中所占比例
    void CalcuateDistances()
    {
        distances.Clear();
        if (nodes.Count == 0)//如果路径总顶点数量为0，则返回
            return;
        // With startNode 0 and nodes (0,0), (3,0), (3,4), the segments are 3, 4 and a closing 5,
        // giving distances [0, 3, 7, 12] and totalDistance 12. A nonzero startNode rotates the
        // table so measuring begins at that node.
        float length = 0f;
        for (int i = startNode + 1; i < nodes.Count; i++)
        {
            distances.Add(length);
            length += Vector3.Distance(nodes[i - 1], nodes[i]);
        }
        distances.Add(length);
        length += Vector3.Distance(nodes[nodes.Count - 1], nodes[0]);
        distances.Add(length);
        for (int i = 1; i <= startNode; i++)
        {
            distances.Add(length);
            length += Vector3.Distance(nodes[i - 1], nodes[i]);
        }
        totalDistance = length;
    }

    public Vector3 GetFirstPoint()
    {
        // Before Init this reads the marker objects; after Init, Points is empty and nodes is
        // used.
        if (nodes.Count == 0 && Points.Count > 0)        
            return Points[startNode].transform.position;
        else      
            return nodes[startNode];        
    }

    public Vector3 GetLastPoint()
    {
        if (nodes.Count == 0 && Points.Count > 0)        
            return Points[Points.Count - 1].transform.position;        
        else        
            return nodes[nodes.Count - 1];        
    }

    public Vector3 GetLastDirection()
    {
        // Needs at least two points, and returns the direction of the last open segment, not the
        // closing one.
        if (nodes.Count == 0 && Points.Count > 0)        
            return (Points[Points.Count - 1].transform.position - Points[Points.Count - 2].transform.position).normalized;       
        else       
            return (nodes[nodes.Count - 1] - nodes[nodes.Count - 2]).normalized;        
    }

    /// <summary>
    /// 传入路线相对距离，返回路线对应区域位置、朝向信息
    /// </summary>
    /// <param name="distance">相对距离</param>
    /// <param name="nodeInfo">节点扩展信息</param>
    /// <returns>
    /// 1:[0] position：当前距离在路线中的坐标
    /// 2:[1] forward：当前路线的前方方向
    /// 3:[2] up：当前路线的上方方向
    /// 4:[3] right：当前路线的右方方向
    /// </returns>
    public Vector3[] GetPointInfo(float distance,out object[] nodeInfo)
    {
        // Both public overloads share the private routine; this one also reports the RoadNodeInfo
        // data.
        return GetPointInfo(distance, out nodeInfo, true);
    }

    //根据对应距离，取得相应坐标与朝向数组。
    /// <summary>
    /// 传入路线相对距离，返回路线对应区域位置、朝向信息
    /// </summary>
    /// <param name="distance">相对距离</param>
    /// <returns>
    /// 1:[0] position：当前距离在路线中的坐标
    /// 2:[1] forward：当前路线的前方方向
    /// 3:[2] up：当前路线的上方方向
    /// 4:[3] right：当前路线的右方方向
    /// </returns>
    public Vector3[] GetPointInfo(float distance)
    {
        object[] nodeInfo;
        return GetPointInfo(distance, out nodeInfo, false);
    }

    /// <summary>
    /// Any negative index gives the last entry and any index past the end gives 0, so neighbours
    /// wrap around the loop.
    /// </summary>
    private int GetDistanceIndex(int index)
    {
        if (index < 0)
            return distances.Count - 1;
        if (index > distances.Count - 1)
            return 0;
        return index;
    }

    private int GetIndex(int index)
    {
        if (index < 0)
            return nodes.Count - 1;
        if (index > nodes.Count - 1)
            return 0;
        return index;
    }

    private Vector3[] GetPointInfo(float distance, out object[] nodeInfo,bool isGetNodeInfo)
    {
        nodeInfo = null;
        // One lap is totalDistance, so with the table above 17 becomes 5 and 12 becomes 0.
        distance = distance % totalDistance;
        // With distances [0, 3, 7, 12] and distance 5, the search narrows 0..3 to 1..3 to 1..2 and
        // returns 2, the far end of the segment.
        int pos = SearchNodeByDistance(distance, 0, distances.Count - 1);

        if (pos >= 0)//查询到对应节点
        {
            Vector3 position;
            Vector3 tangent = Vector3.zero;

            // The last table entry is the closing segment, which ends back at startNode. For pos 2
            // and startNode 0, n1 is node 2 and n2 is node 1.
            int n1 = pos >= distances.Count - 1 ? startNode : (startNode + pos) % nodes.Count;
            int n2 = GetIndex(n1 - 1);
            // Leaves the data of the last tagged marker at or before the segment's start node, or
            // null if there is none; because the indexes ascend, the last match is the nearest.
            for (int i=0;i< nodeInfos.Count;i++)//最笨的方法
            {
                if (nodeInfoIndexs[i]<=n2)                
                    nodeInfo = nodeInfos[i];                
            }


            // At distance 0, pos is 0 and d1 wraps to the entry 12, so mul is (0 - 12) / (0 - 12)
            // = 1; n2 wraps to the last node, and the result is node 0.
            int d1 = GetDistanceIndex(pos - 1);                 //上一个节点的距离
            int d2 = GetDistanceIndex(pos + 1);
            float length1 = distances[d1];                      //距离节点一的距离
            float length = distances[pos];
            float length2 = distances[d2];                      //末尾节点的距离
            // Equal neighbouring entries mean a zero-length segment. The node itself is returned
            // in a five-element array, against four elements on the normal path and six when
            // nothing is found.
            if (length==length1)///也就是节点顶点处
            {
                position = nodes[n1];
                return new Vector3[] { position, Vector3.zero, Vector3.zero, Vector3.zero ,Vector3.zero};
            }

            // Continuing the example, (5 - 3) / (7 - 3) = 0.5 puts the position halfway from (3,0)
            // to (3,4), at (3,2). That segment points straight up, so up comes from the previous
            // segment, (1,0).
            float mul = (distance - length1) / (length - length1); //相对 节点一 已运动路线的 前、后 比
            int n3 = GetIndex(n2 - 1);                        //上一个节点的序数
            tangent = nodes[n1] - nodes[n2];
            tangent = tangent.normalized;                         //当前线段的方向向量 
            Vector3 up = Vector3.up;                              //当前面朝上的向量
            // A segment pointing straight up or down would make Cross(up, tangent) zero, so the
            // previous segment's direction serves as up.
            if (tangent.Equals(Vector3.up) || tangent.Equals(-Vector3.up))
            {
                Vector3 tangent2 = (nodes[n2] - nodes[n3]);         //上段线段的方向向量
                up = tangent2.normalized;                           //归一化矩阵
            }
            Vector3 right = Vector3.Cross(up, tangent);           //计算右向量【两向量叉积】
            // Operand order sets the handedness: right is to the right of the way along, and
            // forward comes out on the up side; both are perpendicular to tangent.
            Vector3 forward = Vector3.Cross(tangent, right);      //根据右向量算前方向量【两向量叉积】
            position = Vector3.Lerp(nodes[n2], nodes[n1], mul);   //插值计算坐标矩阵
            return new Vector3[] { position, tangent, forward, right };

        }
        else
        {
            // Reached only when the search returns -1.
            return new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,Vector3.zero};
        }
    }

    /// <summary>
    /// Binary search over the ascending distances. It returns the index whose entry equals
    /// distance, or otherwise the upper end of the two-entry range that brackets it.
    /// </summary>
    private int SearchNodeByDistance(float distance, int start, int end)
    {

        if (distances[start] == distance)
        {
            return start;
        }
        if (distances[end] == distance)
        {
            return end;
        }
        if (start == end - 1)
        {
            return end;
        }
        int pos = (start + end) / 2;
        // The midpoint equals start or end only for a one-entry range, because two-entry ranges
        // have already returned, so -1 comes only from start equal to end.
        if (pos == start)
        {
            return -1;
        }
        if (pos == end)
        {
            return -1;
        }
        if (distances[pos] > distance)
        {
            return SearchNodeByDistance(distance, start, pos);
        }
        else if (distances[pos] == distance)
        {
            return pos;
        }
        else
        {
            return SearchNodeByDistance(distance, pos, end);
        }
    }

}

/// <summary>
/// Marker component read by Init, which stores NodeDirection and CustomInfo as a two-element object
/// array returned through GetPointInfo's nodeInfo.
/// </summary>
public class RoadNodeInfo : MonoBehaviour
{
    public Direction NodeDirection;
    public string CustomInfo;
}
