public class pGroundA : pBlock {
}
