/*
 * Divides two decimal columns row by row and writes each quotient, converted to one target type,
 * into a result array; each method handles one target type. When CheckNulls is set, each method
 * reads the operands' null sentinels and the result's null value once, before the loop. Any row
 * whose operand equals its sentinel then gets the result's null value instead of a quotient.
 * Otherwise every row is divided directly. Each loop checks Cancelled before every row and stops
 * early when it turns true, leaving the remaining entries of res unwritten.
 */
namespace C1.DataEngine{
internal class DivBinary : BinaryArrayOperation{
internal override void ComputeDecimalDecimalToLong(decimal[] col1,decimal[] col2,long[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
// A non-nullable operand gets decimal.Zero here, but that value is never compared, because the
// nullable flag short-circuits the row test first.
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
long nullResult=Result.NullValue.LongValue;
for(int i=0;i<count&&!Cancelled;i++){
// Because && binds tighter than ||, this reads (nullable1 and match) or (nullable2 and match). A
// row matching either sentinel is never divided, even when its divisor is zero.
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// The cast truncates toward zero, so 7/2 = 3.5 gives 3 and -7/2 gives -3. A quotient outside the
// long range throws OverflowException, and a zero divisor throws DivideByZeroException.
res[i]=(long)(col1[i]/col2[i]);
}
}
}
else{
// Without null checking, sentinel values are divided like any other value.
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(long)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToInt(decimal[] col1,decimal[] col2,int[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
int nullResult=Result.NullValue.IntValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// The quotient is truncated as for long, but the int range is narrower. For example, 5000000000/1
// throws OverflowException here.
res[i]=(int)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(int)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToShort(decimal[] col1,decimal[] col2,short[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
short nullResult=Result.NullValue.ShortValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// The short range of -32768..32767 applies after truncation, so 40000/1 throws OverflowException.
res[i]=(short)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(short)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToSByte(decimal[] col1,decimal[] col2,sbyte[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
sbyte nullResult=Result.NullValue.SByteValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// sbyte keeps only -128..127 after truncation. For example, 255/2 = 127.5 becomes 127, while 256/2
// throws.
res[i]=(sbyte)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(sbyte)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToByte(decimal[] col1,decimal[] col2,byte[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
byte nullResult=Result.NullValue.ByteValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
res[i]=(byte)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(byte)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToChar(decimal[] col1,decimal[] col2,char[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
char nullResult=Result.NullValue.CharValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// The truncated quotient is taken as a UTF-16 code unit, so 131/2 = 65.5 gives 'A'. Values outside
// 0..65535 throw OverflowException.
res[i]=(char)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(char)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToDouble(decimal[] col1,decimal[] col2,double[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
double nullResult=Result.NullValue.DoubleValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// Converting to double rounds to the nearest double rather than truncating, so 1/3 keeps its
// fraction with double precision.
res[i]=(double)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(double)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToFloat(decimal[] col1,decimal[] col2,float[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
float nullResult=Result.NullValue.FloatValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// float keeps about seven significant digits, so large or long-fraction quotients are rounded.
res[i]=(float)(col1[i]/col2[i]);
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=(float)(col1[i]/col2[i]);
}
}
}
internal override void ComputeDecimalDecimalToDecimal(decimal[] col1,decimal[] col2,decimal[] res,int count){
if(CheckNulls){
bool nullable1=Operands[0].AllowNull;
bool nullable2=Operands[1].AllowNull;
decimal null1=nullable1?Operands[0].NullValue.DecimalValue:decimal.Zero;
decimal null2=nullable2?Operands[1].NullValue.DecimalValue:decimal.Zero;
decimal nullResult=Result.NullValue.DecimalValue;
for(int i=0;i<count&&!Cancelled;i++){
if(nullable1&&null1==col1[i]||nullable2&&null2==col2[i]){
res[i]=nullResult;
}
else{
// No conversion is applied here: the decimal quotient is stored as is, for example 1/3 =
// 0.3333333333333333333333333333.
res[i]=col1[i]/col2[i];
}
}
}
else{
for(int i=0;i<count&&!Cancelled;i++){
res[i]=col1[i]/col2[i];
}
}
}
}
}
