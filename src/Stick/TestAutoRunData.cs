/*
 * Static state shared with TestAutoRun, chiefly its next-stage flag.
 */
namespace QuariRen.Stick
{
    public class TestAutoRunData
    {
        public static bool OnNextStage = false;
        public static int repeatLevelId = 254;
        public static int repeatStageId = 1;
    }
}
