Shader "LiquidNormal" {}
