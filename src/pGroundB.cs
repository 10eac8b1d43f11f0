public class pGroundB : pBlock {
}
