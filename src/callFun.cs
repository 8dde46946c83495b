/*
 * Answer of a carrier payment (PurchaseAndroid), with the index of the paid item.
 */
public delegate void callFun(string index);
