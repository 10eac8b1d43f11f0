public class pIce : pBlock {
}
