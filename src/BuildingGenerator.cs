/*
 * Builds a building from randomly chosen wall, door and middle block prefabs, one row of blocks
 * per storey listed in a BuildingPrefab entry. GenerateBuilding places a root object at a
 * waypoint, picks a width, and calls GenerateFloor for each storey and for extra rows stacked
 * behind the top one. GenerateFloor instantiates the blocks, links FloorWaypoint components along
 * the row and adds every block to the texture baker's list. The mesh baker runs once, after all
 * floors exist.
 */
using System;
using UnityEngine;

public class BuildingGenerator : MonoBehaviour
{
    /// <summary>
    /// Block spacing in world units: X is the step between blocks along a row, Y is the height of
    /// one storey, and Z is the step back for each extra depth row.
    /// </summary>
    private const float blockXsize = 4.55f;
    private const float blockYsize = 4.6f;
    private const float blockZsize = 4.6f;

    [SerializeField] private GameObject[] leftWallBlocks, rightWallBlocks, middleBlocks, doorBlocks;
    [SerializeField] private BuildingPrefab[] buildingPrefabs;
    [SerializeField] private MB3_TextureBaker textureBaker;
    [SerializeField] private RestoreMeshBaker meshBaker;

    public Building GenerateBuilding(Transform waypoint, int buildingPrefabIndex)
    {
        var building = new GameObject("Building");
        building.transform.position = waypoint.position;
        building.transform.rotation = waypoint.rotation;
        var prefab = buildingPrefabs[buildingPrefabIndex];
        var building_script = building.AddComponent<Building>();
        building_script.Initialize(prefab.floors.Length);
        // Random.Range with ints excludes the maximum, so minWidth 3 and maxWidth 6 give 3, 4 or
        // 5; a maxWidth not above minWidth yields minWidth.
        var width = prefab.maxWidth <= prefab.minWidth ? prefab.minWidth : UnityEngine.Random.Range(prefab.minWidth, prefab.maxWidth);
        for (int i = 0; i < buildingPrefabs[buildingPrefabIndex].floors.Length; i++)
        {
            float secondDepthOffset = 0;
            // Storey i sits i * 4.6 above the waypoint, so the third storey (i = 2) is at 9.2.
            var yOffset = i * blockYsize;
            building_script.floors[i] = GenerateFloor(building.transform, waypoint.position + new Vector3(0, yOffset), waypoint.rotation, width, prefab.floors[i], i);
            // Only the top storey gets depth rows: each is an unactive floor at the same height,
            // one blockZsize further back along the building's forward axis, and is not stored in
            // building_script.floors.
            if (i == buildingPrefabs[buildingPrefabIndex].floors.Length - 1)
            {
                for (int j = 0; j < prefab.depth; j++)
                {
                    secondDepthOffset -= blockZsize;
                    GenerateFloor(building.transform, waypoint.position + new Vector3(0, yOffset) + building.transform.forward * secondDepthOffset, waypoint.rotation, width, Floor.Type.unactiveFloor);                    
                }
            }
            
        }
        // Runs once, after every floor's blocks have been created and queued.
        meshBaker.Bake();
        return building_script;
    }

    /// <summary>
    /// Builds one row of width blocks: wall blocks at both ends, and between them door or middle
    /// blocks chosen by floorType.
    /// </summary>
    private Floor GenerateFloor(Transform buildingParent, Vector3 position, Quaternion quaternion, int width, Floor.Type floorType, int floorIndex = 0)
    {
        var floor = new GameObject("floor");
        floor.transform.position = position;
        floor.transform.rotation = quaternion;
        floor.transform.SetParent(buildingParent);

        // Holds the most recently created waypoint in the row, so each new one can be linked to
        // it.
        FloorWaypoint firstFloorWaypoint = null;
        Floor floorScript = floor.AddComponent<Floor>();
        floorScript.type = floorType;
        floorScript.Initialize(floorIndex, width);
        // Blocks are placed at position - right * offset, so with width 4 the offset runs -9.1,
        // -4.55, 0, 4.55 and the blocks land at +9.1, +4.55, 0, -4.55 along the floor's right
        // axis.
        var firstPieceOffset = -(width / 2f * blockXsize);
        for (int w = 0; w < width; w++)
        {
            GameObject blockPrefab;
            if (w == 0)
            {
                var blockIndex = UnityEngine.Random.Range(0, leftWallBlocks.Length);
                blockPrefab = Instantiate(leftWallBlocks[blockIndex], position - floor.transform.right * firstPieceOffset, quaternion, floor.transform);
                firstFloorWaypoint = blockPrefab.AddComponent<FloorWaypoint>();
                floorScript.floorWaypoints[w] = firstFloorWaypoint;
            }
            else if (w == width - 1)
            {
                // The right wall closes the chain, after the left wall or after the last middle
                // waypoint on an active floor; with width 1 only the left-wall branch runs, so no
                // right wall is made.
                var blockIndex = UnityEngine.Random.Range(0, rightWallBlocks.Length);
                blockPrefab = Instantiate(rightWallBlocks[blockIndex], position - floor.transform.right * firstPieceOffset, quaternion, floor.transform);
                var waypoint = blockPrefab.AddComponent<FloorWaypoint>();
                waypoint.SetPreviousWaypoint(firstFloorWaypoint);
                floorScript.floorWaypoints[w] = waypoint;
                firstFloorWaypoint.SetNextWaypoint(waypoint);
            }
            else if (floorType == Floor.Type.firstFloor)
            {
                // Doors go at every third index, so width 8 gives doors at 3 and 6; index 0 is
                // always the left wall.
                if (w % 3 == 0 && w != width - 1)
                {
                    var blockIndex = UnityEngine.Random.Range(0, doorBlocks.Length);
                    blockPrefab = Instantiate(doorBlocks[blockIndex], position - floor.transform.right * firstPieceOffset, quaternion, floor.transform);
                }
                else
                {
                    var blockIndex = UnityEngine.Random.Range(0, middleBlocks.Length);
                    blockPrefab = Instantiate(middleBlocks[blockIndex], position - floor.transform.right * firstPieceOffset, quaternion, floor.transform);
                }

            }
            else if (floorType == Floor.Type.unactiveFloor)
            {
                var blockIndex = UnityEngine.Random.Range(0, middleBlocks.Length);
                blockPrefab = Instantiate(middleBlocks[blockIndex], position - floor.transform.right * firstPieceOffset, quaternion, floor.transform);
            }
            else if (floorType == Floor.Type.activeFloor)
            {
                var blockIndex = UnityEngine.Random.Range(0, middleBlocks.Length);
                blockPrefab = Instantiate(middleBlocks[blockIndex], position - floor.transform.right * firstPieceOffset, quaternion, floor.transform);
                // Only active floors give middle blocks waypoints, so the chain runs left wall,
                // middles, right wall in placement order.
                var currentFloorWaypoint = blockPrefab.AddComponent<FloorWaypoint>();
                currentFloorWaypoint.SetPreviousWaypoint(firstFloorWaypoint);
                firstFloorWaypoint.SetNextWaypoint(currentFloorWaypoint);
                firstFloorWaypoint = currentFloorWaypoint;
                floorScript.floorWaypoints[w] = firstFloorWaypoint;
            }
            else
            {
                Debug.Log("Выход за свич,проверь!");
                // Any other floor type rebuilds the floor as unactive under the same parent, with
                // floorIndex left at 0.
                return GenerateFloor(buildingParent, position, quaternion, width, Floor.Type.unactiveFloor);
            }

            firstPieceOffset += blockXsize;

            // Every placed block is added to the texture baker's object list.
            textureBaker.objsToMesh.Add(blockPrefab);
        }

        return floorScript;
    }

    [Serializable]
    public struct BuildingPrefab
    {
        public int minWidth;
        public int maxWidth;
        /// <summary>
        /// Number of extra unactive rows placed behind the top storey.
        /// </summary>
        public int depth;
        /// <summary>
        /// One Floor.Type per storey, bottom first; its length sets the building's floor count.
        /// </summary>
        public Floor.Type[] floors;
    }
}
