/*
 * Builds a randomized curved path of 100 points between two positions flattened to the xy plane. A
 * random control point near the midpoint bends a quadratic Bezier curve that is sampled at a
 * random pace.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetMovePath {


    public GetMovePath() { }

    public static List<Vector3> GetDiamondMovePath(Vector3 startPos, Vector3 endPos, ParticleMoveType type = ParticleMoveType.LeftUp) {

        Vector3 startPosOfvector2 = new Vector3(startPos.x, startPos.y);
        Vector3 endPosOfvector2 = new Vector3(endPos.x, endPos.y);

        float dis = Vector3.Distance(startPosOfvector2, endPosOfvector2) / 2;
        float halfX = (startPosOfvector2.x + endPosOfvector2.x) / 2;
        float halfY = (startPosOfvector2.y + endPosOfvector2.y) / 2;
        float pathPx = 0;
        float pathPy = 0;
        // Offsets scale with dis, half the distance between the points. LeftUp moves the control
        // point left and up by dis/4 to dis, and Circle scatters it within dis/2 of the midpoint
        // on each axis.
        switch (type) {
            case ParticleMoveType.LeftUp:
                pathPx = halfX + Random.Range(-dis, -dis / 4);
                pathPy = halfY + Random.Range(dis, dis / 4);
                break;
            case ParticleMoveType.Circle:
                pathPx = halfX + Random.Range(-dis / 2, dis / 2);
                pathPy = halfY + Random.Range(-dis / 2, dis / 2);
                break;
            default:
                //默认往左上方移动
                pathPx = halfX + Random.Range(-dis, -dis / 4);
                pathPy = halfY + Random.Range(dis, dis / 4);
                break;
        }

        Vector2 centerPos = new Vector2(pathPx, pathPy);

        List<Vector3> pos = new List<Vector3>();

        // The curve parameter a / stepsToEnd reaches 1 at index stepsToEnd, so with stepsToEnd 40,
        // index 40 lands on endPos.
        float stepsToEnd = Random.Range(25f, 50f);

        for (int a = 0; a < 100; a++) {
            Vector3 vector1 = Vector3.Lerp(startPosOfvector2, centerPos, a / stepsToEnd);
            Vector3 vector2 = Vector3.Lerp(centerPos, endPosOfvector2, a / stepsToEnd);
            Vector3 vector3 = Vector3.Lerp(vector1, vector2, a / stepsToEnd);
            pos.Add(vector3);
        }

        // A lerp factor of 1 returns the second argument, so each point takes its successor's
        // value and the last point appears twice.
        for (int a = 1; a < pos.Count; a++) {
            pos[a - 1] = Vector3.Lerp(pos[a - 1], pos[a], 1);
        }

        return pos;
    }
}
