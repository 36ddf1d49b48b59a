using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class MapSerializerTests
    {
        [Fact]
        public void AMapWrittenIsReadBackAsTheGameLoadsMaps()
        {
            MapData map = new MapData().ResetMapData();
            map.GameSetting.AddRange(new[] { 0, 1, 25, 5, 100, 200, 300 });
            map.GridTypeMap[12].SetGridData(GridData.GridType.NULL_GRID);
            map.GridTypeMap[33].SetGridData(GridData.GridType.NORMAL_GRID, GridData.GridModType.FROSTED_GRID, 2, GridData.GridPassiveModType.BACKPLANE_GRID, 1);
            map.PredefinedGems[45] = new TileData(TileData.TileType.BOMB_GEM, TileData.TileColor.BLUE, 1);
            map.PredefinedGems[79] = new TileData(TileData.TileType.STONE, TileData.TileColor.NONE, 2);
            map.ObjectiveList.Add(new Objective { objectiveType = Objective.ObjectiveType.TreasureCollect, objectiveArgs = new List<int> { 2, 1, 0 } });

            string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Maps");
            MapSerializer.SerializeMapData(Path.Combine(dir, "roundtrip"), map);
            MapData back = MapSerializer.DeSerializeObject(MapSerializer.GetMapDir("roundtrip"));
            File.Delete(Path.Combine(dir, "roundtrip.txt"));

            Assert.Equal(map.GameSetting, back.GameSetting);
            Assert.Equal(80, back.GridTypeMap.Count);
            for (int i = 0; i < 80; i++)
            {
                GridData a = map.GridTypeMap[i], b = back.GridTypeMap[i];
                Assert.Equal((a.gridType, a.gridModType, a.gridModData, a.gridPassiveModType, a.gridPassiveModData), (b.gridType, b.gridModType, b.gridModData, b.gridPassiveModType, b.gridPassiveModData));
                TileData t = map.PredefinedGems[i], u = back.PredefinedGems[i];
                Assert.Equal((t.tileType, t.tileColor, t.tileHealth), (u.tileType, u.tileColor, u.tileHealth));
            }
            Assert.Equal(Objective.ObjectiveType.TreasureCollect, back.GetSubObjectiveType());
            Assert.Equal(new[] { 2, 1, 0 }, back.GetSubObjectiveArguments());
        }
    }
}
