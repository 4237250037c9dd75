/*
 * Draws a straight beam as a four-vertex tile mesh that LineUpdate stretches between two points
 * each call; it starts hidden, so callers switch LineGO.active themselves.
 */
using UnityEngine;

public class Line
{
    public GameObject LineGO;
    public bool LineActive;

    //Начальная и конечная координаты
    public Vector3 LinePos0;
    public Vector3 LinePos1;

    //Меш обьекта
    public Mesh LineMesh;

    //Его вершины
    public Vector3[] LineVertices;

    //Индекс луча
    public int LineIndx;

    public float lineLarge;

    //Конструктор
    public Line(int LineIndx)
    {
        this.LineIndx = LineIndx;
        //Инициализация обьекта луча
        LineGO = Main.CreateTile("Line" + LineIndx, 0.5f, 0.5f, 0);
        
        //Получаем меш луча
        LineMesh = LineGO.GetComponent<MeshFilter>().mesh;

        //Вершины меша
        LineVertices = LineMesh.vertices;

        //Настройка рендера и материала луча
        LineGO.renderer.material = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
        LineGO.renderer.material.mainTexture = (Texture)Resources.Load("Line");
        //Отключаем луч
        LineActive = false;
        LineGO.active = false;
        lineLarge = 0.1f;
    }

    //Обновление луча
    public void LineUpdate(Vector3 LinePos0,Vector3 LinePos1)
    {
        // Swapping LineDir's components gives a perpendicular, so each end gets two vertices on
        // either side, making a strip 2·lineLarge wide. From (0,0,0) to (0,10,0) with 0.1, LineDir
        // is (0,-0.1,0) and vertices 0 and 1 sit at (0.1,0,0) and (-0.1,0,0).
        Vector3 LineDir = (LinePos0 - LinePos1).normalized * lineLarge;
        LineVertices[0] = LinePos0 + new Vector3(-LineDir.y, LineDir.x, 0);
        LineVertices[1] = LinePos0 + new Vector3(LineDir.y, -LineDir.x, 0);
        LineVertices[2] = LinePos1 + new Vector3(-LineDir.y, LineDir.x, 0);
        LineVertices[3] = LinePos1 + new Vector3(LineDir.y, -LineDir.x, 0);

        // Writing the array back is what updates the mesh.
        LineMesh.vertices = LineVertices;
    }
}
